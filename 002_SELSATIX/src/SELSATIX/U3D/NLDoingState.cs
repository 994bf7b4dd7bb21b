/*
 * Declares none, doing and done states, and a callback delegate that receives an IDo sender.
 */
using UnityEngine;


namespace SELSATIX.U3D {
    public enum NLDoingState {
        jsNone = 0,
        jsDoing,
        jsDone,
    }

    public delegate void NLCallBackForDo<T>(T _sender) where T : IDo;
}
