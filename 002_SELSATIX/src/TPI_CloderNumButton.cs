/*
 * Cooldown button that finds a child Text label if none is assigned. Its handler accepts message
 * 11004 without acting on it and always returns false.
 */
using SELSATIX.U3D.Frame;
 
using UnityEngine;
using UnityEngine.UI;

public class TPI_CloderNumButton : TPI_CloderButton
{
    [SerializeField]
    Text Lable;
	// Use this for initialization 
    protected override void Awake () {
        base.Awake();
        if (Lable==null)
        {
            // GetComponentInChildren skips inactive children, so a label on an inactive child
            // stays unassigned.
            Lable = this.transform.GetComponentInChildren<Text>();
        }
	}
    #region 功能
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch(_MessageID)
            {
                case 11004: 

                    break;
                default:
                    break;
            }            
        }

        return false;
    }
    #endregion
}
