/*
 * Battle result screen that lists the heroes who died and lets the player revive them before the
 * battle ends. Init copies the units of a BattleResultMsg into mDeadNUnit and builds one hero
 * token for each in the dead-hero layout. mNext is the shared stage. At 0, the free-cure button
 * revives a random share of the dead and the cure button revives one per press. At 1, the
 * free-cure button ends the battle. RestoreLife revives a unit and moves its token from the dead
 * layout to the living one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;
using System;

/// <summary>
/// UIBattleResult 战斗结算界面
/// </summary>
public class TPIWIN_UIBattleResult : NIWindow
{
    public NIGridLayoutManager mDeadHeroLayoutManager;
    public NIGridLayoutManager mLifeHeroLayoutManager;
    public TPI_Res_HeroToken mHeroModulePrefab;

    /// <summary>
    /// Stage counter read by OnButton_FreeCureClick: 0 means reviving and 1 means the next press
    /// ends the battle; any other value makes that button do nothing.
    /// </summary>
    private int mNext = 0;
    private List<NUnit> mDeadNUnit = new List<NUnit>();
    private List<TPI_Res_HeroToken> mDeadTokenList = new List<TPI_Res_HeroToken>();

    public Text mTxt;

    private string mMonsterConfig = string.Empty;

    #region  BaseMethod

    /// <summary>
    /// A _Data of any other type than BattleResultMsg makes the cast throw. mDeadNUnit is not
    /// cleared here, so a second call appends the same units again.
    /// </summary>
    public void Init(object _Data)
    {
        BattleResultMsg mBattleResultMsg = (BattleResultMsg)_Data;
        mMonsterConfig = mBattleResultMsg.mMonsterConfig;
        InitNext();

        NUnit[] unitList = mBattleResultMsg.unitList;
        if (unitList != null && unitList.Length > 0)
        {
            for (int i = 0; i < unitList.Length; i++)
            {
                mDeadNUnit.Add(unitList[i]);
            }
        }

        InitScroll();

        // With no dead units there is nothing to revive, so the window jumps straight to stage 1
        // and shows NEXT.
        if (mDeadNUnit == null || mDeadNUnit.Count < 1)
        {
            mNext++;
            mTxt.text = "NEXT";
        }
    }

    /// <summary>
    /// 主要是检测是否有英雄死亡
    /// </summary>
    void InitScroll()
    {
        foreach (NUnit nu in mDeadNUnit)
        {
            var token = Instantiate(mHeroModulePrefab) as TPI_Res_HeroToken;
            mDeadTokenList.Add(token);
            token.Init(nu);

            LayoutElement element = token.gameObject.GetComponent<LayoutElement>();
            if (mDeadHeroLayoutManager != null)
            {
                mDeadHeroLayoutManager.AddLayoutElement(element);
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    public void InitNext()
    {
        mNext = 0;
    }

    #endregion

    #region NWINDOW

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        return true;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }

    #endregion

    #region CALLBACK

    protected void OnButton_FreeCureClick(NIButton _btn)
    {
        switch (mNext)
        {
            case 0:
                //复活英雄
                if (mDeadNUnit.Count < 1)
                {
                    Debug.Log("没有需要复活的英雄");
                    return;
                }
                NUnit[] mList = mDeadNUnit.ToArray();
                int percent = NFrame.Account.Role.GetProperty("IPT_RELIFERATIO").Value;
                // The number revived is the role's IPT_RELIFERATIO percentage of the dead,
                // rounded. For example, 40 percent of 5 dead gives 2.0, so 2 units; 10 percent of
                // 3 gives 0.3, which rounds to 0 and is raised to 1 below.
                float mRelifPercent = ((float)percent * mList.Length) / 100f;
                int mRelifNum = Mathf.RoundToInt(mRelifPercent);
                if (mRelifNum == 0 || mList.Length < 2)
                {
                    mRelifNum = 1;
                }

                for (int i = 0; i < mRelifNum; i++)
                {
                    // Draws only from units that are still dead, because each revived unit is
                    // removed and the array rebuilt, so one unit is not drawn twice. A null entry
                    // is skipped but still uses up one of the mRelifNum tries.
                    int mIndex = UnityEngine.Random.Range(0, mList.Length);
                    NUnit unit = mList[mIndex];

                    if (unit == null)
                        continue;

                    RestoreLife(unit);
                    mDeadNUnit.Remove(unit);
                    mList = mDeadNUnit.ToArray();
                }
                mNext++;
                mTxt.text = "NEXT";
                break;
            case 1:
                // Posts the energy-flush message to NBattle, then announces the end to every
                // receiver with the saved monster config, and destroys the window at once.
                NFrame.AddMessage((int)MESSAGE.CM_GAME_FLUSH_ENERGYPOINT, GetType().ToString(), "NBattle", 0, 0, string.Empty);
                NFrame.AddMessage((int)MESSAGE.CM_BATTLE_ENDED, GetType().ToString(), IDALL, 0, 0, mMonsterConfig);
                DestroyImmediate(gameObject);
                break;
        }
    }


    protected void OnButton_CureClick(NIButton _btn)
    {
        if (mDeadNUnit.Count < 1)
        {
            Debug.Log("没有需要复活的英雄");
            return;
        }
        int mCheckDiamondNum = NFrame.Account.Role.CheckDataInSave("diamond");
        if (mCheckDiamondNum < 3)
        {
            Debug.Log("钻石不足");
        }

        // The break means one unit is revived per press. It also ends the foreach before the
        // changed list is enumerated again, which would throw.
        foreach (NUnit nu in mDeadNUnit)
        {
            RestoreLife(nu);
            mDeadNUnit.Remove(nu);
            break;
        }
        // With nobody left to revive, the free button ends the battle on its next press.
        if (mDeadNUnit.Count < 1 && mNext == 0)
        {
            mNext++;
            mTxt.text = "NEXT";
        }
    }
    #endregion

    void RestoreLife(NUnit _unit)
    {
        if (_unit != null && _unit.UnitLifeState() == NCLifeState.lsDead)
        {
            if (_unit.Attribute != null)
            {
                _unit.Attribute.NowHP = _unit.Attribute.MaxHP;
                _unit.m_ObState = NObject.NObjectState.niNormal;
            }
            _unit.DeadEffectEnabled();
            if (_unit.BuffManager != null)
            {
                _unit.BuffManager.ClearBuff();
            }

            // Matches tokens by unit name and stops at the first hit, so two dead units with the
            // same name both resolve to the first token.
            foreach (TPI_Res_HeroToken token in mDeadTokenList)
            {
                if (token.mName.Equals(_unit.m_UnitName))
                {
                    LayoutElement mEle = token.gameObject.GetComponent<LayoutElement>();
                    mDeadHeroLayoutManager.RemoveLayoutElement(mEle);
                    break;
                }
            }
            var mToken = Instantiate(mHeroModulePrefab) as TPI_Res_HeroToken;
            mToken.Init(_unit);
            LayoutElement element = mToken.gameObject.GetComponent<LayoutElement>();
            if (mDeadHeroLayoutManager != null)
            {
                mLifeHeroLayoutManager.AddLayoutElement(element);
            }
        }
    }
}
