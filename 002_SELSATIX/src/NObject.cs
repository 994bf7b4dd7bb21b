/*
 * Base component that gives each object a string instance ID and a lifecycle state. Start assigns
 * an ID from a static counter when none is set, then runs Initer. Initer calls OnInit (state
 * Initing), waits one frame and calls OnNormal (state Normal); subclasses override these hooks.
 * SaveDisposal stops every coroutine, runs OnDelete, waits a frame and destroys the GameObject.
 * IsMeByID accepts the object's own ID or the IDALL broadcast ID.
 */
using UnityEngine;
using System.Collections;

public class NObject : MonoBehaviour {
    public enum NObjectState
    {
        /// <summary>
        /// 默认状态是未知状态
        /// </summary>
        niNone,
        /// <summary>
        /// 正在初始化
        /// </summary>
        niIniting,
        /// <summary>
        /// 正常状态
        /// </summary>
        niNormal,
        /// <summary>
        /// 正在删除
        /// </summary>
        niDeleting
    }

    /// <summary>
    /// 每一个物件都会有的实例ID
    /// </summary>
    public string NID;

    public NObjectState m_ObState = NObjectState.niNone;

    /// <summary>
    /// 静态ID， 代表所有的ID
    /// </summary>
    public const string IDALL = EM.MESSAGE_MOUDLE_ID.NO_ALL;
	
   /// <summary>
   /// All instances share this counter. It is pre-incremented, so the first generated ID is "10001"
   /// and later ones count up from there.
   /// </summary>
   private static uint NIDIDNUM = 10000;
	public NObject()
	{
	}
    protected virtual void Start()
    {
        // An ID already set, for example in the Inspector, is kept and no counter value is used.
        if (string.IsNullOrEmpty(NID))
            NID = (++NIDIDNUM).ToString();
        StartCoroutine(Initer());
    }

    #region 状态控制
    protected virtual IEnumerator Initer()
    {
        OnInit();
        yield return null;
        OnNormal();
    }
    protected virtual void OnInit()
    {
        m_ObState = NObjectState.niIniting;
    }
    protected virtual void OnNormal()
    {
        m_ObState = NObjectState.niNormal;
    }

    /// <summary>
    /// 释调物件是异步的
    /// </summary>
    public void SaveDisposal()
    {
        // Stopping coroutines first keeps a pending Initer from calling OnNormal after deletion
        // has begun.
        StopAllCoroutines();
        StartCoroutine(Destroyer());
    }
    protected virtual IEnumerator Destroyer()
    {
        OnDelete();
        yield return 1;
        GameObject.Destroy(this.gameObject);
    }
    protected virtual void OnDelete()
    {

    }
    #endregion



    /// <summary>
    /// 通过自己的id判断是不是自己，相当于多态
    /// </summary>
    public bool IsMeByID(string _id)
    {
        // A null or empty ID never matches; IDALL matches every object.
        if (string.IsNullOrEmpty(_id))
        {
            return false;
        }
        else if (_id.Equals(IDALL))
        {
            return true;
        }
        return _id.Equals(NID);
    }
    /// <summary>
    /// 是否处于正常状态
    /// </summary>
    public bool IsNormal()
    {
        return m_ObState == NObjectState.niNormal;
    }
}
