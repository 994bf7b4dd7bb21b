/*
 * Declares NDBM model kinds and geometric shape kinds, including a sector, each with None as its
 * zero value.
 */
using UnityEngine;
using SELSATIX.U3D.Frame.NDBM;
using System.Xml.Serialization;

namespace SELSATIX.U3D.Frame.NDBM {
    public enum NDBMTpye {
        None,
        YModel,
        ZModel,
        ZExModel,
        XModel
    }
    public enum GeometricTpye {
        None,
        Box,
        Cyclo,
        /// <summary>
        /// 扇形
        /// </summary>
        Sector,
    }
}
