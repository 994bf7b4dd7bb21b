/*
 * Lets an object return a Transform looked up by mount name.
 */
using UnityEngine;

namespace SELSATIX.U3D {
    public interface IMountOwner {
        Transform GetMount(string _mountname);
    }
}
