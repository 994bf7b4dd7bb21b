/*
 * Displays one worker assignment row for a production formula and lets the player move workers
 * onto or off it. Before adding, ChangeWokerNum asks the owning work tab whether a worker is free.
 * It then changes the formula's saved count by one, tells the production module to update, and
 * posts Msg_WorkerMoveItem carrying +1 or -1. The work tab uses that message to recount free
 * workers. ShowWorkerInfo lists the formula's costs and outputs in a notice window.
 */
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;

public class Garrison_worker_Item : MonoBehaviour
{
    public GarrisionSubWin_Work  mOwer;
    public Text mWorkerName;
    public Text mWorkerNum;

    private NFormula mFormula;
    private int mNum;

    /// <summary>
    /// Must run before ChangeWokerNum or ShowWorkerInfo, which read the owner and formula set here.
    /// </summary>
    public void Init(int _num,NFormula _formula, GarrisionSubWin_Work _ower)
    {
        mOwer = _ower;
        mNum = _num;
        mWorkerNum.text = mNum + "";
       
        string itemname = SELSATIX.U3D.Utilities.NLocalize.Text(_formula.m_FormulaName);
        mWorkerName.text = itemname;

        mFormula = _formula;
    }
    public void ChangeWokerNum(bool _Add)
    {

        if(_Add)
        {
            // Adding needs a free worker on the owning tab; otherwise a notice message is sent and
            // nothing changes.
            if (!mOwer.CanUseNumWorker())
            {
                NFrame.AddMessage((int)MgsEnum.Msg_PlayerOpt_Notice, "ddd", "NO_ALL", 0, 0, null);
                return;
            }
            mNum++;
        }

        else
        {
            // The count never goes below zero; removing at zero changes nothing and sends no
            // message.
            if (mNum>0)
            {
                mNum--;
            }
            else
            {
                return;
            }
        }
        mWorkerNum.text = mNum+"";
        // The formula's saved value moves by one in step with the shown count. A row without a
        // formula changes only the display, but still updates production and posts the message.
        if (mFormula!=null)
        {
            if (_Add)
            {
                NFrame.Account.Role.AddSaveData(mFormula.m_Symbol.Original, 1);   
            }
            else
            {
                NFrame.Account.Role.SubSaveData(mFormula.m_Symbol.Original,1);
            }
            
        }
        TPMainCityModural_Root.Instance.m_Production.UpdateAutoData();
        // The work tab adds the +1 or -1 carried here to its used-worker total.
        NFrame.AddMessage((int)MgsEnum.Msg_WorkerMoveItem, "Garrison_worker_Item", "NO_ALL", 0, 0, _Add ? 1 : -1);
    }

    public void ShowWorkerInfo()
    {
        if (mFormula == null)
        {
            return;
        }
        string str =string.Empty;
        // Each list that is present adds one labelled line of name X number entries; null entries
        // are skipped.
        if (mFormula.m_Cost != null)
        {
            str += "消耗: ";
            foreach (FmlItem item in mFormula.m_Cost)
            {
                if (item != null)
                {
                    str = str + NItemDataBase.GetItemName(item.m_Symbol) + "X" + item.m_Number + "  ";
                }
            }
            str += "\n";
        }
        if (mFormula.m_Reward != null)
        {
            str += "生产: ";
            foreach (FmlItem item in mFormula.m_Reward)
            {
                if (item != null)
                {
                    str = str + NItemDataBase.GetItemName(item.m_Symbol) + "X" + item.m_Number + "  ";
                }
            }
            str += "\n";
        }

        TPUI_NormalNotice_TypeB.ShowWindow(SELSATIX.U3D.Utilities.NLocalize.Text(mFormula.m_FormulaName), str, TPUI_NormalNotice_TypeB.ButtonType.bt_OK, null); 
    }
}
