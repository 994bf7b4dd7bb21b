/*
 * Returns a game object's component of type T, adding one first if none is attached.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = System.Diagnostics.Debug;

namespace Norribex
{
    public static class EntityUtil
    {
        public static T MakeComponent<T>(this GameObject entity) where T : Component
        {
            // Unity's implicit bool is false for both null and destroyed objects, so either case
            // returns null.
            if (!entity) return null;
            Debug.Assert(entity);

            var component = entity.GetComponent<T>();
            return component ? component : entity.AddComponent<T>();
        }
    }
}
