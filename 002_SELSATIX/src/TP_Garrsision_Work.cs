/*
 * Runs the garrison work tab, where workers are assigned to production formulas and the resulting
 * output and free-worker count are shown. Init asks the production module to update its worker
 * list and builds one pooled row per formula. It then rebuilds the output rows and computes free
 * workers from the role's worker maximum. That order matters, because the free count uses the used
 * total gathered while the rows are built. Every frame the countdown to the next production tick
 * is redrawn. When a worker row posts Msg_WorkerMoveItem, the handler adjusts the used total and
 * rebuilds the output and free count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class GarrisionSubWin_Work : GarrisionSubWin
{

    public Text mTxtTime;
    public Text mTxtWorkerNum;

    private int mUseWorkerNum;

    private TP_ResProduction m_ResProduction;

    public NIGridLayoutManager mOutputLayoutManager;
    public NIGridLayoutManager mWorkerLayoutManager;

    public Garrison_Output_Item mOutputModulePrefab;
    public Garrison_worker_Item mWorkerModulePrefab;

    private List<Garrison_Output_Item> mOutputItemList = new List<Garrison_Output_Item>();
    private List<Garrison_worker_Item> mWorkerItemList = new List<Garrison_worker_Item>();
   
    int mTimeMsg;

    int casUseNum;
   
    protected override void Init(object _Data)
    {
        m_ResProduction = TPMainCityModural_Root.Instance.m_Production;
        m_ResProduction.HandUpdateWorkerList();
        LogicWorkerItem();
        LogicOutputItem();
        RefreshGongJiang();
        RefreshTime();
    }
    void Update()
    {
        // Redraws the countdown every frame; nothing is shown before Init sets the production
        // module.
        RefreshTime();
    }

    /// <summary>
    /// 刷新时间
    /// </summary>
    void RefreshTime()
    {
        if (m_ResProduction == null)
        {
            return;
        }
        // Shows whole seconds only: 7.8 shows "00:07" and 42 shows "00:42".
        mTimeMsg = Mathf.FloorToInt(m_ResProduction.AutoLeftTime());

        if (mTimeMsg < 10)
        {
            mTxtTime.text = "00:0" + mTimeMsg;
        }
        else
        {
            mTxtTime.text = "00:" + mTimeMsg;
        }
    }

    /// <summary>
    /// 已使用工匠
    /// </summary>
    void RefreshGongJiang()
    {
        NPropSaveData worker = NFrame.Account.Role.GetProperty(NRole.RolePropTpye.IPT_WORKERMAX);
        if (worker != null)
        {
            // Free workers are the maximum minus those assigned; for example, a maximum of 10 with
            // 7 used shows "3/10". If the property is missing, the old value stays.
            casUseNum = worker.Value - mUseWorkerNum;
            mTxtWorkerNum.text = casUseNum + "/" + worker.Value;
        }
    }
    public bool CanUseNumWorker()
    {
        // Worker rows call this before adding a worker, so adding is allowed only while at least
        // one worker is free.
        if (casUseNum > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 生产工人逻辑
    /// </summary>
    void LogicWorkerItem()
    {
        if (mWorkerItemList.Count>0)
        {
            foreach (Garrison_worker_Item item in mWorkerItemList)
            {
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        // The used total is rebuilt from zero by summing each row's count below.
        mUseWorkerNum = 0;
        int UICount = 0;
        int AvaliableItemCount = mWorkerItemList.Count;

        List<NFormula> Forms = new List<NFormula>();
        foreach (KeyValuePair<NFormula, int> item in m_ResProduction.GetWorkers())
        {
            Forms.Add(item.Key);

        }
        // Rows are ordered by formula weight, highest first.
        Forms.Sort(new WorkCompare_Weight());


        foreach (NFormula temp in Forms)
        {
            Garrison_worker_Item UIToken = null;
            // Rows are reused by position, and new ones are created only when formulas outnumber
            // the pool; unused rows stay hidden.
            if (UICount >= AvaliableItemCount)
            {               
                UIToken = Instantiate(mWorkerModulePrefab) as Garrison_worker_Item;
                mWorkerLayoutManager.AddLayoutElement(UIToken.transform);

                mWorkerItemList.Add(UIToken);
            }
            else
            {
                UIToken = mWorkerItemList[UICount];
            }
            UIToken.gameObject.SetActive(true);
            int num = 0;
            // Finds this formula's count by scanning the worker pairs again and matching the key.
            foreach (KeyValuePair<NFormula, int> item in m_ResProduction.GetWorkers())
            {
                if (temp == item.Key)
                {
                    num = item.Value;
                    break;
                }

            }
            // Negative counts are shown and summed as zero.
            int youshu = Mathf.Max(0, num);
            UIToken.Init(youshu, temp,this);

            mUseWorkerNum += youshu;
            UICount++;
        }
    }
    /// <summary>
    /// 生产产出逻辑
    /// </summary>
    void LogicOutputItem()
    {
        // Unlike worker rows, output rows are not pooled: all of them are removed and new ones
        // created on every rebuild.
        if (mOutputItemList.Count > 0)
        {
            foreach (Garrison_Output_Item item in mOutputItemList)
            {
                mOutputLayoutManager.RemoveLayoutElement(item.transform);
            }
            mOutputItemList.Clear();
        }
        foreach (KeyValuePair<string, int> item in m_ResProduction.GetResPack())
        {
            Garrison_Output_Item UIToken = null;
           
            UIToken = Instantiate(mOutputModulePrefab) as Garrison_Output_Item;
            mOutputLayoutManager.AddLayoutElement(UIToken.transform);
            mOutputItemList.Add(UIToken);
            UIToken.gameObject.SetActive(true);

            // Each resource key must exist in ItemStaticDic, or the indexer throws
            // KeyNotFoundException.
            string temp = NResourceManager.Instance.ItemStaticDic[item.Key].item_name;
            string itemname = NLocalize.Text(temp);
            UIToken.Init(itemname, item.Value);
        }
    }
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Messages the base rejects are passed back as unhandled.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data) == false)
        {
            return false;
        }
        switch (_MessageID)
        {
            case (int)MgsEnum.Msg_WorkerMoveItem:
                {
                    // _Data carries the +1 or -1 from the worker row, which keeps the used total
                    // in step without rebuilding the worker rows.
                    mUseWorkerNum = mUseWorkerNum + (int)_Data;
                    m_ResProduction.UpdateWorkerList();
                    LogicOutputItem(); 
                    RefreshGongJiang();
                }
                break;
            default:
                break;
        }
        return true;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        // Adds the worker-move message to the IDs this tab listens for.
        _ListOfID.Add((int)MgsEnum.Msg_WorkerMoveItem);
    }
}

public class WorkCompare_Weight : IComparer<NFormula>
{
    /// <summary>
    /// Puts higher m_Weight first: weights 3 and 8 sort as 8, then 3.
    /// </summary>
    public int Compare(NFormula x, NFormula y)
    {
        if (y.m_Weight >= x.m_Weight)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }
}
