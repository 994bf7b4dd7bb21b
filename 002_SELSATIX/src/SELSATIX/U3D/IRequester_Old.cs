/*
 * Accepts a Requester_Old or answers a named request, optionally with an argument.
 */
using UnityEngine;

namespace SELSATIX.U3D {
    public interface IRequester_Old {
        void Request(Requester_Old _req);
        object Request(string _name);
        object Request(string _name, object _o);
    }
}
