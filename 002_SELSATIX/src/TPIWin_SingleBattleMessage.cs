/*
 * Extends the group battle window so that a single battle also spawns a boss status window. When a
 * TPI_SetBossMessageOwner message carrying a TPBossUnit arrives and the base handler accepts it,
 * CreatBossMessageWin clones the BossMessageWin template under the NI root and passes it the
 * boss's current unit.
 */
using UnityEngine;

using System.Collections.Generic;

public class TPIWin_SingleBattleMessage : TPIWin_GroupBattleMessage 
{

	public TPIWin_SingleBattleBossMessage BossMessageWin;


	protected override bool HandleMessage (int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
	{
		// The extra cases run only once the base has accepted the message; TPI_OnBattleEnd is
		// matched but gets no handling here beyond the base.
		if(base.HandleMessage (_MessageID, _Sender, _Reciver, _L, _H, _Data))
		{
			switch(_MessageID)
			{
			    case TPIMessage.TPI_OnBattleEnd:
				   break;
                case TPIMessage.TPI_SetBossMessageOwner://创建boss头像
                        if (_Data != null)
                        {
                            TPBossUnit Boss = (TPBossUnit)_Data;
                            CreatBossMessageWin(Boss);
                        }
                        break;
			}
			return true;
		}
		return false;
	}

	protected override void InterestAdd (ref List<int> _ListOfID)
	{
		base.InterestAdd (ref _ListOfID);
        // Adds the two IDs this override switches on to the list that the base builds.
        _ListOfID.Add(TPIMessage.TPI_OnBattleEnd);
        _ListOfID.Add(TPIMessage.TPI_SetBossMessageOwner);
	}





	public void OnStopButtonClick(NIButton Button)
	{


	}
	/// <summary>
	/// 创建BOSS图像
	/// </summary>
	public void CreatBossMessageWin(TPBossUnit _BossUnit)
	{
		TPIWin_SingleBattleBossMessage obj = (TPIWin_SingleBattleBossMessage)GameObject.Instantiate(BossMessageWin);
		// After parenting, the local transform is reset so the clone sits at the NI root's origin
		// at unit scale, whatever the template's own transform was.
		obj.transform.SetParent(NI.Instance.transform);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		obj.Init(_BossUnit.CurrentUnit);
				


	}
}
