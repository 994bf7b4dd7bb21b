/*
 * Message-object subclass that adds nothing to NMessageObject.
 */
using SELSATIX.U3D.Frame;
using UnityEngine;


public class SharedSDKConnect : NMessageObject
{

}
