/*
 * Declares a callback delegate that receives the NSprite sender.
 */
using UnityEngine;

namespace SELSATIX.U3D.Sprite {
    public delegate void CallBackSpriteTrans(NSprite _sender);
}
