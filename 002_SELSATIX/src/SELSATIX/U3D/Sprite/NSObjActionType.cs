/*
 * Declares codes for actions on a sprite object, such as destroying, activating, playing or
 * rewinding animations, creating objects and messaging.
 */
using SELSATIX.U3D.Frame;
using UnityEngine;

namespace SELSATIX.U3D.Sprite {
    public enum NSObjActionType {
        oaNone = 0,
        oaDestroy = 1,
        oaActive = 10,
        oaDisActive = 11,
        oaAnimPlay = 15,
        oaRewindAnimPlay = 16,
        oaTriggerActive = 21,
        oaCameraAnimaPlay = 30,
        oaCreateNew = 32,
        oaInvokeCancel = 36,
        oaMessage = 51,
    }

}
