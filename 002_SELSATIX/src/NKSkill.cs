/*
 * One skill instance on its own GameObject, built by NKManager. Init adds NKCoordinater,
 * NKCollecter and NKExecuter where missing and initializes them. Begin goes through RequestBegin,
 * which refuses while the skill is running or its owner is dead; otherwise it calls the
 * coordinator, and Begin then marks the state jsDoing. RequestCollect and RequestExecute forward
 * to the collector and the executor. Both can end the skill through RequestEnd, which records a
 * failure option only while the skill is running.
 */
using System;
using System.Collections;
using SELSATIX;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;
using UnityEngine;

public class NKSkill:MonoBehaviour, IDo {
    #region var
    public NLDoingState mState;
    public string SkillBH;
    //技能协调器
    protected NKCoordinater Coordinater;
    //技能搜集器
    protected NKCollecter Collecter;
    protected NKExecuter Executer;
    public NKSkillFailedOption LastFailure;
    public NKSkillObject SkillObject;

    public NKManager Manager;
    #endregion

    #region attribute
    public NLDoingState State
    {
        get { return mState; }
    }
    #endregion

    #region IDo
    public void Begin()
    {
        if (RequestBegin())
            OnBegin();
    }
    public void OnBegin()
    {
        // This is the state that makes RequestBegin refuse a second start until End runs.
        mState = NLDoingState.jsDoing;

    }
    public void OnDoing()
    {

    }
    public void End()
    {
        OnEnd();
    }
    public void OnEnd()
    {
        mState = NLDoingState.jsDone;
    }
    #endregion

    #region config
    /*技能使用者本身的信息*/
    public NActionManager AM 
    {
        get
        {
            // Without a manager there is no action manager, and RequestBegin depends on it.
            if(Manager!=null)
            {
                return Manager.AM;
            }
            return null;
        }
    }

    /*目标的信息*/
    public Transform[] Targets
    {
        get
        {
            // Null when no collector is attached.
            if (Collecter != null)
                return Collecter.Collection;
            return null;
        }
    }
    #endregion

    #region unity
    protected virtual void Awake()
    {
        // Components built by NKManager are fresh GameObjects, so these lookups find nothing and
        // Init adds the parts.
        Manager = transform.GetComponentInParent<NKManager>();
        Coordinater = GetComponent<NKCoordinater>();
        Collecter = GetComponent<NKCollecter>();
        Executer = GetComponent<NKExecuter>();
    }

    #endregion

    #region System
    /*系统初始化*/
    public IEnumerator Init(NKSkillObject _SkillObject)
    {
        // Waits one frame before reading the config.
        yield return null;
        SkillBH = _SkillObject.SkillSymbol;
        SkillObject = _SkillObject;

        if (Coordinater == null)
        {
            Coordinater = transform.gameObject.AddComponent<NKCoordinater>();
        }
        if (Collecter == null)
        {
            Collecter = transform.gameObject.AddComponent<NKCollecter>();
        }

        if (Executer == null)
        {
            Executer = transform.gameObject.AddComponent<NKExecuter>();
        }
        // Waits another frame before the parts are initialized.
        yield return 1;
        Coordinater.Init();
        Collecter.Init();
        Executer.Init();
    }

    public void ReadFromFile(NLIni _ini)
    {
    }
    #endregion

    #region 操纵
    /*发出技能使用请求*/
    public bool RequestBegin()
    {
        if (mState == NLDoingState.jsDoing) return false;
        // The owner of the action manager must carry an NUnit component.
        NUnit caller = AM.Owner.GetComponent<NUnit>();
        if(caller.UnitLifeState() == NCLifeState.lsDead) return false;
        // The coordinator is called before OnBegin marks the skill as jsDoing.
        if (Coordinater != null)
            Coordinater.Call();
        return true;
    }
    /*强制关闭*/
    public void RequestEnd(NKSkillFailedOption _option)
    {
        if (mState == NLDoingState.jsDoing)
        {
            LastFailure = _option;
            End();
        }
    }
    /*解除扫描的信息*/
    public void RequestRelease()
    {
        if (Coordinater != null)
            Coordinater.Quit();
    }
    /*强制重置*/
    public void Reset()
    {
        // Unity also calls a method named Reset in the editor when the component is added or
        // reset.
        if (Coordinater != null)
            Coordinater.Quit();
    }
    /*向搜集器发送触发搜集请求*/
    public Boolean RequestCollect()
    {
        if (Collecter != null)
        {
            Collecter.Collect();
            // Availability is read after Collect, so it reflects this collection. Otherwise the
            // skill ends with sfoNoSelection.
            if (Collecter.Available)
                return true;
        }
        RequestEnd(NKSkillFailedOption.sfoNoSelection);
        return false;
    }
    /*向执行器发送触发执行请求*/
    public void RequestExecute()
    {
        if (Executer != null)
        {
            Executer.Execute();
        }
        // After executing, the skill is ended with sfoNotionToLaunch. RequestEnd acts only while
        // the state is jsDoing.
        RequestEnd(NKSkillFailedOption.sfoNotionToLaunch);
    }
    /*向技能发起结算请求*/
    public void RequestCombat(NUnit _target)
    {
        // Calls Settle on every script on this GameObject that defines it. DontRequireReceiver
        // avoids an error when none does.
        transform.SendMessage("Settle", _target, SendMessageOptions.DontRequireReceiver);
    }
    #endregion
}
