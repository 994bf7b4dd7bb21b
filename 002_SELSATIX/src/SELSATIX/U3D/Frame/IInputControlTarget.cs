/*
 * Receives input as a movement direction, an integer action id, or a target position to move to.
 */
using UnityEngine;

namespace SELSATIX.U3D.Frame {
    /// <summary>
    /// 逻辑功能接口，，方便OnInput处理
    /// </summary>
    public interface IInputControlTarget
    {
        void OnMoveDirectInput(Vector3 _Dir);
        void OnCtrlInput(int _ActionID);
        void OnMoveToPosInput(Vector3 _Pos);
    }

}
