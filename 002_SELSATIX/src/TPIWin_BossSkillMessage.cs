/*
 * Shows the boss AI's current step as a row of skill tokens under GroupNode, one copy of the
 * UseToken prefab per action name in that step, ordered by each token's TimerCount. Message 11201
 * must come first: it stores the owning unit and the TPAI_DecisionControlor found under it, which
 * the rebuild and reset paths read. Message 11202 from that same unit rebuilds the row and 11302
 * hides the tokens. Each token holds a back reference through which it calls OnTokenTimeCountOver
 * to be reset and re-sorted.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine.UI;

public class TPIWin_BossSkillMessage : TPIWindow
{
    public NUnit Owner;

    protected TPAI_DecisionControlor TPAI_Con;

    public TPI_BossSkillToken UseToken;

    //或取图标队列
    protected List<TPI_BossSkillToken> SkllTokenQueue;

    public GridLayoutGroup GroupNode;

    protected override void Awake()
    {
        base.Awake();
        if (SkllTokenQueue == null)
        {
            SkllTokenQueue = new List<TPI_BossSkillToken>();
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case 11201:
                    Owner = (NUnit)_Data;
                    TPAI_Con = Owner.GetComponentInChildren<TPAI_DecisionControlor>() as TPAI_DecisionControlor;
                    break;

                case 11202:
                    // Only the owner's own 11202 rebuilds the row; this dereferences Owner, so
                    // 11201 has to have been handled first.
                    if (_Sender == Owner.NID)
                    {
                        OnChangeStep();
                    }
                    break;

                case 11302:
                    OnBattleEnd();
                    break;
            }

            return true;
        }

        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);

        _ListOfID.Add(11201);
        _ListOfID.Add(11202);
        _ListOfID.Add(11302);
    }

    #region ========== Public ==========

    /// <summary>
    /// Every step change discards the whole row: old token objects are destroyed and the list
    /// emptied before InitToken builds a fresh one, so tokens never carry over between steps.
    /// </summary>
    public void OnChangeStep()
    {
        if (SkllTokenQueue.Count == 0)
        {
            InitToken();
        }
        else
        {
            for (int i = 0; i < SkllTokenQueue.Count; i++)
            {
                Destroy(SkllTokenQueue[i].gameObject);

            }
            SkllTokenQueue.Clear();
            InitToken();

        }
    }

    #endregion

    #region ==========Private ==========

    private void InitToken()
    {
        // Without a controller nothing is built and the row stays empty.
        if (TPAI_Con != null)
        {

            if (SkllTokenQueue == null)
            {
                SkllTokenQueue = new List<TPI_BossSkillToken>();
            }

            foreach (string actionName in TPAI_Con.m_CurrentStep.m_SuperviseAction)
            {
                TPI_BossSkillToken token = (TPI_BossSkillToken)Instantiate(UseToken);
                // SetParent keeps the world transform by default, so the local values are reset
                // after it to put the token at the layout origin with unit scale.
                token.transform.SetParent(GroupNode.transform);
                token.gameObject.transform.localScale = Vector3.one ;
                token.gameObject.transform.localRotation = Quaternion.identity;
                token.gameObject.transform.localPosition = Vector3.zero;
                token.BossSkillMessage = this;

                SkllTokenQueue.Add(token);
            }
            sortToken();
        }
    }

    /// <summary>
    /// Exchange sort into ascending TimerCount, after which sibling order is set to match so the
    /// layout draws the smallest first. With timers 5, 2, 8, i=0 swaps 5 and 2 to give 2, 5, 8, and
    /// no other pair swaps. Equal timers are swapped too, so ties keep no fixed order.
    /// </summary>
    protected void sortToken()
    {
        for (int i = 0; i < SkllTokenQueue.Count; i++)
        {

            for (int j = i + 1; j < SkllTokenQueue.Count; j++)
            {
                if (SkllTokenQueue[i].TimerCount >= SkllTokenQueue[j].TimerCount)
                {
                    TPI_BossSkillToken tempToken = SkllTokenQueue[j];
                    SkllTokenQueue[j] = SkllTokenQueue[i];
                    SkllTokenQueue[i] = tempToken;
                }
            }
        }
        for (int i = 0; i < SkllTokenQueue.Count; i++)
        {
            SkllTokenQueue[i].transform.SetSiblingIndex(i);
        }
    }

    public void OnTokenTimeCountOver(TPI_BossSkillToken Token)
    {
        if (Token != null)
        {
            float count = TPAI_Con.GetFirstExcuteTime(Token.TokenNATpye);
            // A next time of 0.01 or less leaves the token untouched and not reactivated.
            if (count <= 0.01)
            {
                return;
            }
            Token.ResetData(TPAI_Con.SkillTimer, count);
            sortToken();
            Token.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Tokens are only deactivated here and stay in the list until the next step change destroys
    /// them.
    /// </summary>
    public void OnBattleEnd()
    {
        for (int i = 0; i < SkllTokenQueue.Count; i++)
        {
            if (SkllTokenQueue[i].gameObject.activeInHierarchy)
            {
                SkllTokenQueue[i].gameObject.SetActive(false);
            }
        }
    }

    #endregion
}
