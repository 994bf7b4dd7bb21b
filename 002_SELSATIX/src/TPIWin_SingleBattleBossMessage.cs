/*
 * A window that shows one boss's status by handing the boss unit to its BossMessageControl; it
 * adds no message handling beyond TPIWindow's and is cloned and initialised by
 * TPIWin_SingleBattleMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class TPIWin_SingleBattleBossMessage : TPIWindow 
{
	public TPI_SingleBattleBossMessageControl BossMessageControl;

	protected override bool HandleMessage (int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
	{
		if(base.HandleMessage (_MessageID, _Sender, _Reciver, _L, _H, _Data))
		{
			return true;

		}
		return false;
	}

	protected override void InterestAdd (ref List<int> _ListOfID)
	{
		base.InterestAdd (ref _ListOfID);

	}

	public void Init(NUnit _BossUnit)
	{
		if(BossMessageControl !=null)
		{
			BossMessageControl.Init(_BossUnit,this);
		}
	}
}
