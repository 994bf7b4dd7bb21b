/*
 * Adds the owner's game object, sprite target, target mount and target position to mount lookup.
 */
using UnityEngine;


namespace SELSATIX.U3D {
    public interface ISpriteOwner : IMountOwner {
        GameObject GetGO();
        GameObject GetSpriteTarget();

        Transform GetTargetMount(string _MontName);

        Vector3 GetTargetPos();
    }
}
