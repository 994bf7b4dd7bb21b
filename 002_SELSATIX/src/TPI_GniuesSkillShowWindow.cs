/*
 * Shows one skill card per genius-skill entry on the player's account, keyed by skill symbol so
 * each symbol gets a single card. The first enable registers with the message pool and builds the
 * cards, and later enables refresh every existing card. While registered, message 11730 carrying
 * NGeniusData refreshes or adds one card. The back button posts message 11211 to all.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;
using UnityEngine.UI;

public class TPI_GniuesSkillShowWindow : NIWindow {

    public TPI_SkillCardToken SkillPrefab;
    public NIGridLayoutManager LayoutManager;
    public Dictionary<string,TPI_SkillCardToken> SkillDic;
    /// <summary>
    /// Set by Init, so later enables only refresh the cards instead of creating them again.
    /// </summary>
    private bool IsHaveInit;

    protected override void Start()
    {
        base.Start();
        
        // Falls back to a canvas found among the children when none is assigned.
        if (WinCanvas == null)
        {
            WinCanvas = GetComponentInChildren<NIWinCanvas>();
        }
    }

    public void OnEnable()
    {
        if (!IsHaveInit)
        {
            // Registration happens once, on the first enable, before Init builds the cards.
            if (NFrame.MessagePool != null && !HaveRegisterMessagePool)
            {
                NFrame.MessagePool.Register(this);
                HaveRegisterMessagePool = true;
            }
            Init();
        }
        else
        {
            UpdateWindow();
        }
    }

    public void Init()
    {
        if (SkillDic == null)
        {
            SkillDic = new Dictionary<string, TPI_SkillCardToken>();
        }

        if (NFrame.Account != null && NFrame.Account.GeniusSkill != null)
        {
            foreach (NGeniusData tmpData in NFrame.Account.GeniusSkill.GeniusSkillDic.Values)
            {
                TPI_SkillCardToken tmpItem = GameObject.Instantiate(SkillPrefab) as TPI_SkillCardToken;
                LayoutElement tmpElement = tmpItem.GetComponent<LayoutElement>();
                LayoutManager.AddLayoutElement(tmpElement);

                tmpItem.InitSkillToken(tmpData.GeniusSkilSymbol, tmpData.Level, tmpData.ChangePropTpye);

                // Dictionary.Add throws if the symbol already has a card, so each symbol must
                // appear only once in the skill dictionary.
                SkillDic.Add(tmpData.GeniusSkilSymbol, tmpItem);
            }

        }
    
        IsHaveInit = true;
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // The message is handled only when the base handler accepts it; otherwise it is reported
        // as unhandled.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case 11730:
                    {
                        if (_Data!=null)
                        {
                            NGeniusData tmpData = (NGeniusData)_Data;
                            UpDataSkill(tmpData);
                        }
                    }
                    break;
            }
            return true;
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(11730);
    }

    public void UpdateWindow()
    {
        if (NFrame.Account != null && NFrame.Account.GeniusSkill != null)
        {
            foreach (NGeniusData tmpData in NFrame.Account.GeniusSkill.GeniusSkillDic.Values)
            {
                UpDataSkill(tmpData);
            }
        }
    }

    public void UpDataSkill(NGeniusData tmpData)
    {
        // A known symbol's card re-reads its data. An unknown symbol gets a new card appended to
        // the layout, so skills gained after Init still appear.
        if (SkillDic != null && SkillDic.ContainsKey(tmpData.GeniusSkilSymbol))
        {
            SkillDic[tmpData.GeniusSkilSymbol].UpSkillData();
        }
        else
        {
            TPI_SkillCardToken tmpItem = GameObject.Instantiate(SkillPrefab) as TPI_SkillCardToken;
            LayoutElement tmpElement = tmpItem.GetComponent<LayoutElement>();
            LayoutManager.AddLayoutElement(tmpElement);
            tmpItem.InitSkillToken(tmpData.GeniusSkilSymbol, tmpData.Level, tmpData.ChangePropTpye);
            SkillDic.Add(tmpData.GeniusSkilSymbol, tmpItem);
        }
    }

    public void OnBtn_BackClick()
    {
        NFrame.AddMessage(11211, string.Empty, IDALL, 0, 0);
    }
}
