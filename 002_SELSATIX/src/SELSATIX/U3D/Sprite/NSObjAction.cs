/*
 * Applies a chosen operation to a GameObject: destroying, activating or deactivating it, playing
 * or rewinding its legacy Animation, sending or broadcasting Unity messages, or cloning it. The
 * untyped message argument is read differently for each action: as an animation or method name
 * string, as a payload passed straight on, or as a Transform that positions a clone. A null object
 * makes the call do nothing, and action values without a case are ignored.
 */
using System;
using UnityEngine;

namespace SELSATIX.U3D.Sprite
{
    public class NSObjAction
    {

        public static void Action(GameObject Obj, NSObjActionType action, object message)
        {
            if (Obj == null)
                return;

            var mixmess = string.Empty;

            switch (action)
            {
                // Obj.gameObject is Obj itself; Destroy removes it at the end of the current frame
                // rather than at once.
                case NSObjActionType.oaDestroy: UnityEngine.Object.Destroy(Obj.gameObject); break;
                case NSObjActionType.oaDisActive: Obj.SetActive(false); break;
                case NSObjActionType.oaActive: Obj.SetActive(true); break;
                case NSObjActionType.oaAnimPlay:
                    {
                        mixmess = (string)message;
                        if (!string.IsNullOrEmpty(mixmess))
                        {
                            // A named clip starts only when nothing is already playing, so a
                            // running animation is not interrupted; with no name, the default clip
                            // plays regardless.
                            if (Obj.animation != null && !Obj.animation.isPlaying)
                                Obj.animation.Play(mixmess);
                        }
                        else
                        {
                            if (Obj.animation != null)
                                Obj.animation.Play();
                        }
                    }; break;
                case NSObjActionType.oaCameraAnimaPlay:
                    {
                        mixmess = (string)message;
                        Obj.SendMessage("PlayAnimation", mixmess, SendMessageOptions.DontRequireReceiver);
                    }; break;
                case NSObjActionType.oaTriggerActive:
                    {
                        Obj.BroadcastMessage("RequestTriggerActive", message, SendMessageOptions.DontRequireReceiver);
                    }; break;
                case NSObjActionType.oaMessage:
                    {
                        mixmess = (string)message;
                        // RequireReceiver makes Unity log an error when no component on the object
                        // has a method of this name, unlike the other sends here.
                        Obj.SendMessage(mixmess, SendMessageOptions.RequireReceiver);
                    }; break;
                case NSObjActionType.oaCreateNew:
                    {
                        var _obj = (GameObject)UnityEngine.Object.Instantiate(Obj);
                        // Only clones that carry an NSprite component are moved to the Transform
                        // in message and reparented under the sprite root; other clones are left
                        // as Instantiate created them.
                        var sp = _obj.GetComponent<NSprite>();
                        if (sp != null)
                        {
                            sp.transform.position = (message as Transform).position;
                            sp.transform.parent = NSprite.SPRITEROOT.transform;
                        }
                    }; break;
                case NSObjActionType.oaRewindAnimPlay:
                    {
                        mixmess = (string)message;
                        if (!string.IsNullOrEmpty(mixmess))
                        {
                            if (Obj.animation != null)
                                Obj.animation.Rewind(mixmess);
                        }
                        else
                        {
                            if (Obj.animation != null)
                                Obj.animation.Rewind();
                        }
                    }; break;
                case NSObjActionType.oaInvokeCancel: Obj.SendMessage("CancelInvoke", SendMessageOptions.DontRequireReceiver); break;
            }
        }
    }
}
