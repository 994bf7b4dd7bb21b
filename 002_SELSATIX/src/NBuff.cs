/*
 * Implements a timed status effect (buff) as a component on a child of a buff manager. Start
 * checks for a manager and for exclusion, then runs Begin 0.1 s later. Begin clears other buff
 * categories, stamps the start time, runs the OnBegin hook and messages the manager. After that,
 * FixedUpdate calls the OnEffect hook on every physics step and calls End once the life runs out.
 * A Life of -1000 or less means the buff never expires. Subclasses hook into OnBegin, OnEffect,
 * OnEnd and CheckRepelling.
 */
using UnityEngine;
using SELSATIX;
using ObteTia;

public enum NBufferType
{
    instance , dot,
    spt = 11,shield = 12,help = 13,heal = 14,
    special = 15,fear = 16,slower = 17,weak = 18,
    hit_green = 19,hit_blue = 20,hit_red = 21,
    hit_yellow = 22, frozen = 23,
    frozen_red = 40
}
public enum NBufferAdding { coexist, longest, maxpower }

[AddComponentMenu("NFrame/Buff/Buff")]
public class NBuff : MonoBehaviour
{
    public string BuffID;
    public float Life;
    public NBufferType Type;
    public float Power;
    public NBufferAdding Overlay;     //该Buff在覆盖时的模式
    public string Prefab;
    public string Mount;
    public float SelfAddedLife;   // 自残，在Buff结束时扣除自身生命

    public NBufferType[] CleanList;
    public NBufferType[] RepellingList;

    public NEffect Effect;

    protected float BeginTime = -1;
    
    private bool HasResetBeginTime =  false;

    /// <summary>
    /// buff管理器（buff 的父节点）
    /// </summary>
    protected NBuffManager mManager;
    public NBuffManager Manager
    {
        // The manager is looked up once in the ancestors and then cached; the setter only works
        // while nothing is cached.
        get
        {
            if (mManager == null && transform.parent != null)
            {
                mManager = transform.GetComponentInParent<NBuffManager>();
            }
            return mManager;
        }
        set { if (mManager == null) mManager = value; }
    }
    /// <summary>
    /// Buff的施法者NUnit
    /// </summary>
    protected NUnit Caster;
    public void InitOwner(NUnit owner) { Caster = owner; }

    public string m_IconName;

    protected NBuffTypeManager TypeManager;

    protected bool BuffAffect = false;
    // Use this for initialization
    protected virtual void Start()
    {
        if (Manager == null) { End(); return; }
        // CheckRepelling runs before the delayed Begin, so an excluded buff never calls OnBegin.
        if(CheckRepelling()) { End(); return; }

        BuffAffect = false;
        // Begin is invoked by name through Unity's Invoke, so renaming it breaks this call.
        this.Invoke("Begin", 0.1f);
    }
    public virtual void Begin()
    {
        if(Manager == null) { End(); return; }
        CleanBuffs();
        // HasResetBeginTime is set by SetLeftTime and stops Begin from overwriting the start time
        // it just computed.
        if (Life > -1000 && !HasResetBeginTime)         // 重置开始时间
        {
            BeginTime = Time.time;
        }
        OnBegin();
        Manager.SendMessage("OnBuffBegin", this, SendMessageOptions.DontRequireReceiver);
        // Subclasses can read BuffAffect inside OnBegin: it is false on the first Begin and true
        // on later Refresh calls.
        BuffAffect = true;
        HasResetBeginTime = false;
    }
    /// <summary>
    /// 重新开始生效
    /// </summary>
    public virtual void Refresh()
    {
        HasResetBeginTime = false;
        Begin();
    }

    /// <summary>
    /// 重设BUff的持续时间
    /// </summary>
    /// <param name="_life">一次持续时长</param>
    public virtual void Refresh(float _life)
    {
        Life = _life;
        BeginTime = -1;
        HasResetBeginTime = false;
        Begin();
    }

    public void SetLeftTime(float _LeftLife)
    {
        HasResetBeginTime = true;
        // For example, with Life 10, a remaining time of 4 and Time.time 100, BeginTime becomes 94
        // and the buff expires at 104.
        BeginTime = Time.time - (Life - _LeftLife);//重新开始计算Buff的ActTime
    }

    /// <summary>
    /// 重设Buff剩余时间
    /// </summary>
    /// <param name="_MaxLife">一次持续时长</param>
    /// <param name="_LeftLife">剩余时长</param>
    public virtual void Refresh(float _MaxLife, float _LeftLife )
    {
        Life = _MaxLife;
        SetLeftTime(_LeftLife);
        Begin();
    }

    public virtual void RefreshLife(float _Refreshlife)
    {
        Life = _Refreshlife;
        BeginTime = Time.time;
    }
    
    public virtual void End()
    {
        OnEnd();
        if (Manager != null) Manager.SendMessage("OnBuffEnd", this, SendMessageOptions.DontRequireReceiver);

        // If another NBuff shares this GameObject, only this component is removed; otherwise the
        // whole object goes. Both removals happen after 0.01 s.
        NBuff[] nbuffs = transform.GetComponents<NBuff>();

        BuffAffect = false;
        // 保留一个脚本以供后续buff检测使用
        if (nbuffs.Length > 1)       Destroy(this, 0.01f);
        else                      Destroy(gameObject, 0.01f);

        // SendMessageUpwards reaches this object and its ancestors, which include the type
        // manager's OnBuffEnd handler.
        SendMessageUpwards("OnBuffEnd", this, SendMessageOptions.DontRequireReceiver);
        
    }

    #region Buff生效

    protected virtual void OnBegin()
    {
        gameObject.BroadcastMessage("BeginFX", SendMessageOptions.DontRequireReceiver);
        // 特效表现
        if (Manager.Owner != null && Effect != null)
        {
            // 显示特效
            Effect.Begin(Manager.Owner);
        }
    }
    /// <summary>
    /// Buff End
    /// </summary>
    protected virtual void OnEnd()
    {
        if(Effect != null)
        {
            Effect.EndEffect();
        }
    }
    /// <summary>
    /// 检查互斥，若存在互斥的Buff则直接End
    /// </summary>
    protected virtual bool CheckRepelling()
    {
        return false;
    }
    /// <summary>
    /// 清除某类buff
    /// </summary>
    protected void CleanBuffs()
    {
        if (CleanList == null) return;
        foreach (NBufferType ntype in CleanList)
        {
            Manager.CleanBuffUnderType(ntype);
        }
    }

	/// <summary>
	/// 判断是否是一个大类之下
	/// </summary>
	public bool IsUnder(NBufferType type)
	{
		// Compares hexadecimal categories. For type fear (16 = 0x10), one trailing zero digit is
		// stripped, giving 1. This.Type slower (17 = 0x11) divided by 16 also gives 1, so it
		// counts as under fear.
		int _zero_count = 0;
		//Trim the zeros in lower dex units.
		uint _this = TrimEndDexZeros ((uint)type,out _zero_count);
		//Trim the number in lower dex untis.
		uint _other = TrimEndUnits ((uint)this.Type,_zero_count);

		if (_this == _other) 
		{
			return true;
		}
		
		return false;
	}

	private void FixedUpdate()
    {
        if (!BuffAffect) return;
        // Buff_Effect
        OnEffect();

        // A buff with no end, where Life is -1000 or less, skips this check and only ends through
        // End.
        if (Life > -1000 && Time.time - BeginTime > Life)
        {
            End();
        }
    }

    protected virtual bool OnEffect()
    {
        return false;
    }
	
	public float LeftTime()
	{
        if (Life > -1000) return Life + BeginTime - Time.time;
        // -1000 signals "no end" to callers, for example the longest rule, which treats such a
        // buff as shorter than any new one.
        return -1000f;
    }

    public float LeftPercent()
    {
        if (Life > -1000) return (Life + BeginTime - Time.time) / Life;
        return 1f;
    }
    #endregion

	private static uint TrimEndDexZeros(uint _Num , out int _ZeroCount)
	{
		// Removes trailing zero hex digits. For example, 0x40 gives 4 with a count of 1. A value
		// of 0 returns 0 with a count of 0.
		uint _HexadecimalEnd = 0xf;
		uint _NumEnd = 0x00;
		_ZeroCount =0;
		while (_Num != 0) 
		{
			_NumEnd = _Num & _HexadecimalEnd;
			if (_NumEnd == 0) 
			{
				_ZeroCount ++;
				_Num /= (uint)16;
			} 
			else 
			{
				break;
			}
		}
		
		return _Num;
	}
	private static uint TrimEndUnits(uint _Num , int _Count)
	{
		uint _Trim = 1;
		for (uint i = 0; i < _Count; i++) 
		{
			_Trim *= 16;
		}
		// If the divisor exceeds the value, for example 5 with a count of 1, the result is 0.
		if (_Trim > _Num) return 0;
		_Num /= _Trim;
		return _Num;
	}
}
