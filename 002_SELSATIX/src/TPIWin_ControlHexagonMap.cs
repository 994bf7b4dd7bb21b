/*
 * Heads-up window for the hexagon map. A coroutine waits for the map manager to reach msReady and
 * then shows the current chapter's localized name. FixedUpdate redraws bag weight, team size,
 * bread count and exploration percentage from the role's expedition packet. The bag and hero
 * buttons spawn their windows next to this one. Going home takes two steps: OnBtn_GoHomeClick
 * picks the cost, sets IsTownPortal and opens a yes/no notice. GoHomeYes reads that flag when the
 * player answers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

public class TPIWin_ControlHexagonMap : NIWindow {

	public Text m_CharpterName;

    public Text ExpenditionRate;

    public Text BreadNum;

    public Text BagData;

    public Text TeamData;

	public TPIWin_MapBagWindow Bag;
	public TPIWin_MapTakeHeroWindow TakeHeros;

	
	/// <summary>
	/// Save-data key counting the town portal items the role holds.
	/// </summary>
	private const string TownPortalKey = "home_spell";
	/// <summary>
	/// Save-data key for the diamond balance spent when no town portal item is left.
	/// </summary>
	private const string DiamodKey = "diamond";


	// Use this for initialization
	protected override void Start () {
		base.Start();
		
		StartCoroutine(waitingMapDataReady());

	}


	/// <summary>
	/// Polls once per frame until the manager is ready, then looks up the selected chapter symbol
	/// in CharpterInfoDic. Nothing happens if the name text or the manager is missing when the
	/// coroutine starts.
	/// </summary>
	IEnumerator waitingMapDataReady()
    {

		if (m_CharpterName != null&&NHexagonMapManager.Instance!=null) {
            
            while (NHexagonMapManager.Instance.CurState != NHexagonMapData.HexagonMapState.msReady)
            {
                yield return 0;
            }

            if(NHexagonMapManager.Instance.CharpterInfoDic!=null){

                string Key = NHexagonMapManager.Instance.SelectCurChapterSymbol;
                string Name = NHexagonMapManager.Instance.CharpterInfoDic[Key].name;

                m_CharpterName.text = SELSATIX.U3D.Utilities.NLocalize.Text(Name);
            
            }
            
		}

        yield return 0;
	}


	protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            int msgid = _MessageID;

            return true;
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }


	/// <summary>
	/// Written by OnBtn_GoHomeClick and read by GoHomeYes, so the confirmed action matches the cost
	/// the prompt named.
	/// </summary>
	private bool IsTownPortal = false;

	public void OnBtn_GoHomeClick()
	{
		if(NFrame.Account == null || NFrame.Account.Role == null)
        {
			return;
		}

		// Holding at least one town portal item chooses the item cost. The diamond balance is
		// checked later, in GoHomeYes.
		if(NFrame.Account.Role.CheckDataInSave(TownPortalKey) > 0)
        {
            string text = "确定使用1个炉石回到要塞？";
            TPUI_NormalNotice_TypeB.ShowWindow("是否传送回家？", text, TPUI_NormalNotice_TypeB.ButtonType.bt_YSENO, GoHomeYes);

            IsTownPortal = true;
		}
        else
        {
            string text = "确定消耗15个钻石回到要塞？";
            TPUI_NormalNotice_TypeB.ShowWindow("是否传送回家？", text, TPUI_NormalNotice_TypeB.ButtonType.bt_YSENO, GoHomeYes);

            IsTownPortal = false;
		}
	}


	public void OnBtn_BagClick()
	{

		if(Bag!=null)
		{
			// The copy is parented to this window's parent so it becomes a sibling. SetParent
			// keeps world position by default, so the local transform is reset to sit at the
			// parent's origin at unit scale.
			TPIWin_MapBagWindow window = (TPIWin_MapBagWindow)GameObject.Instantiate(Bag);
			window.transform.SetParent(this.transform.parent);
			window.transform.localPosition = Vector3.zero;
			window.transform.localRotation = Quaternion.identity;
			window.transform.localScale = Vector3.one;

		}

	}

	public void OnBtn_TeamClick()
	{
		if(TakeHeros!=null)
		{
			// Same placement steps as the bag window: a sibling under the same parent with a reset
			// local transform.
			TPIWin_MapTakeHeroWindow window = (TPIWin_MapTakeHeroWindow)GameObject.Instantiate(TakeHeros);
			window.transform.SetParent(this.transform.parent);
			window.transform.localPosition = Vector3.zero;
			window.transform.localRotation = Quaternion.identity;
			window.transform.localScale = Vector3.one;

		}

	}


	/// <summary>
	/// Redraws every fixed step, so the labels track packet changes without any message handling.
	/// </summary>
	public void FixedUpdate()
	{
		if(NFrame.Account!=null && NFrame.Account.Role!=null && NFrame.Account.Role.RoleExpeditionTeamPacket!=null)
        {

			if(BagData!=null)
			{
				BagData.text = NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeWeight + "/" + NFrame.Account.Role.RoleExpeditionTeamPacket.ItemTakeWeight;
			}

			if(TeamData!=null)
			{
				TeamData.text = NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeMemberNum + "/" + NFrame.Account.Role.RoleExpeditionTeamPacket.ExpeditionMemberNum;
			}

			if(BreadNum!=null)
			{
				// With no bread entry in the packet, the label shows 0.
				if(NFrame.Account.Role.RoleExpeditionTeamPacket.m_Items.ContainsKey(NHexagonMapManager.Breadkey))
				{
					BreadNum.text = NFrame.Account.Role.RoleExpeditionTeamPacket.m_Items[NHexagonMapManager.Breadkey].m_Count.ToString();
				}
				else
				{
					BreadNum.text = "0";
				}

			}


            if (ExpenditionRate != null && NHexagonMapManager.Instance!=null && NHexagonMapManager.Instance.DataController!=null)
            {
                // Fogged cells as a percentage of all cells, rounded up, so the explored share
                // rounds down. With 31 of 200 fogged: 15.5 becomes 16, and the label shows 84%.
                float rs = (float)NHexagonMapManager.Instance.DataController.GetFogGirdNum / (float)NHexagonMapManager.Instance.DataController.GetGridNum * 100.0f;
                int ss = (int)Mathf.CeilToInt(rs); 
                            
                ExpenditionRate.text = (100-ss).ToString() + "%";
            }

		}
	}

	/// <summary>
	/// Res is true when the player answers yes. The portal path spends one item. The diamond path
	/// checks for at least 15 diamonds at this moment, since the balance may have changed since the
	/// prompt. If short, it shows a tip and does not travel.
	/// </summary>
	public void GoHomeYes(bool Res)
	{
		if(Res)
        {
			if(IsTownPortal)
            {
				NFrame.Account.Role.SubSaveData(TownPortalKey, 1);
                NHexagonMapManager.Instance.BackHome(0);
			}
            else
            {
				if(NFrame.Account.Role.CheckDataInSave(DiamodKey) >= 15)
                {
                    NFrame.Account.Role.SubSaveData(DiamodKey, 15);
                    NHexagonMapManager.Instance.BackHome(0);
				}
                else
                {
					string text = "钻石不足";
					TipBox.AddInfo(text);
				}
			}
		}
	}

}
