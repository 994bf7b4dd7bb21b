using SELSATIX.U3D;
using TPIData;
using ObteTia;


namespace ObteTia {
    public enum TPAPerformRegion {
        /// <summary>
        /// Values jump from 1 to 11, so keep them fixed since they act as codes.
        /// </summary>
        prPD  = 0,      //Pointer Addition
        prPB  = 1,      //Point Base
        prPP  = 11,     //Percentage
    }

}
