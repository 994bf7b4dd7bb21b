/*
 * Exposes a readable and settable owner of generic type T.
 */
using UnityEngine;


namespace SELSATIX.U3D {
    public interface IOwnerable<T> {
        T Owner { get; set; }
    }
}
