/*
 * Declares attack element codes, whose non-normal values are distinct powers of two, and one
 * attack type code.
 */
using UnityEngine;
using SELSATIX.U3D;

namespace ObteTia {
    public enum TPAttackElementTpye {
        atNormal    = 0,
        atFire      =1,
        atCold      =2,
        atThund     =4,
        atHoly      =8,
        atDark      =16,
        atPois      =32
    }
    public enum TPAttackType {
        Atk = 0x03
    }
}
