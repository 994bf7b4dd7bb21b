/*
 * Job base class that reaches the NIImage on OwnerTrans.
 */
using SELSATIX.U3D;
using UnityEngine;

public class NIImageJob : NSJob
{
    protected NIImage mOwner;
    #region Prperty
    public NIImage Owner
    {
        get
        {
            // Looked up once on the first read and then cached; it stays null while OwnerTrans is
            // unset, unless it is set directly.
            if(mOwner == null && OwnerTrans != null)
            {
                mOwner = OwnerTrans.GetComponent<NIImage>();
            }
            return mOwner;
        }
        set
        {
            mOwner = value;
        }
    }
    #endregion


  


    
}
