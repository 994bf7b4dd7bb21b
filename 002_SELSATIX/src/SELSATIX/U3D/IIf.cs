
/*
 * Defines a conditional object that evaluates If, keeps its result in IfState, and exposes success
 * and failure calls with matching On handlers.
 */
namespace SELSATIX.U3D {
    /// <summary>
    /// 所有NL.U3D中，所有的，条件判断，可判断状态的，大多数情况下是和task有关的，使用if链表的的类，需要使用到的接口
    /// </summary>
    public interface IIf {
        NIfState IfState { get; set; }
        bool If();
        void Failed();
        void OnFailed();
        void Succed();    
        void OnSucced();
    }

    public enum NIfState
    {
        isNone = 0,
        isSuccess = 1,
        isFailed = 2,
    }
}
