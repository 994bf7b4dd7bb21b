// Stand-in for DOTween (DG.Tweening.Plugins.Options): the option types named by TweenerCore.
namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions
    {
    }

    internal struct NoOptions
    {
    }
}
