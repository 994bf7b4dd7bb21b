// Stand-in for DOTween (DG.Tweening): the enums the project uses.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear = 1,
        OutQuad = 6,
        OutCubic = 9
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum PathType
    {
        Linear
    }

    public enum PathMode
    {
        Full3D = 1
    }

    public enum RotateMode
    {
        Fast
    }
}
