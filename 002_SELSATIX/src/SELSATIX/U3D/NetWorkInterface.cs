/*
 * Sends request data for an id and gamecenter id, and downloads data by gamecenter id.
 */
using UnityEngine;

namespace SELSATIX.U3D {
    public interface NetWorkInterface
    {
        void SendRequestData(string _ID, string _GamecenterId, string _Data);
        void DownloadData(string _GamecenterId);
    }
}
