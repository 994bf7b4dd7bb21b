/*
 * Compares weak references by target identity. Two dead references count as equal, as do a dead
 * one and a live one whose target is null. Dead references and null targets hash to 0.
 */
using System;
using System.Collections.Generic;

namespace Norribex {
    public class WeakReferenceEquality : IEqualityComparer<WeakReference> {
        public bool Equals(WeakReference x, WeakReference y) {
            if (!x.IsAlive) {
                return !y.IsAlive || y.Target == null;
            } else if (!y.IsAlive) {
                return x.Target == null;
            } else return x.Target == y.Target;
        }

        public int GetHashCode(WeakReference obj) {
            if (!obj.IsAlive)
                return 0;
            object t = obj.Target;
            if (t == null)
                return 0;
            return t.GetHashCode();
        }
    }
}
