/*
 * Forwards animation events to the action manager. The constant holds the method name that such
 * events call.
 */
using System;
using UnityEngine;

public class NAnimEventListener : MonoBehaviour
{
    public const String AnimEventFuncName = "OnAnimEvent";

    public NActionManager Manager;

    public void OnAnimEvent(AnimationEvent _Event)
    {
        Manager.OnAnimEvent(_Event);
    }
}
