/*
 * Contract for a staged action: a readable state, and hooks for beginning, doing and ending.
 */
namespace SELSATIX.U3D
{
    public interface IDo
    {
        NLDoingState State
        {
            get;
        }
        void Begin();
        void OnBegin();
        void OnDoing();
        void End();
        void OnEnd();
    }
}
