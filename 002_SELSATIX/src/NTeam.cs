/*
 * Drives a team through its states and ties together its router, formation, member and fighting
 * components, all found among its children in Awake. Init enters tsIniting and loads the route,
 * Route starts marching, and FixedUpdate dispatches on the state: routing advances the router only
 * while the formation is in sync, and fighting runs the fighter. Touching a collider on Layer that
 * carries an NBRound closes the router, disables this collider and starts ReadyFight. ReadyFight
 * waits for the formation before opening the fighter and entering tsFighting. SortUnitOfHP and
 * QuikeSort reorder units by current HP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


 /// <summary>
 /// 队伍各个状态
 /// </summary>
public enum NTeamState
{
	/// <summary>
	/// 无
	/// </summary>
	tsNone,
	/// <summary>
	/// 初始化
	/// </summary>
	tsIniting,
	/// <summary>
	/// 行军
	/// </summary>
	tsRouting,
	/// <summary>
	/// 战争准备
	/// </summary>
	tsFightReady,
	/// <summary>
	/// 战斗
	/// </summary>
	tsFighting,
	/// <summary>
	/// 战败
	/// </summary>
	tsOver,
}


/// <summary>
/// 队伍
/// </summary>

public class NTeam : NMessageObject 
{
	/// <summary>
	/// 路径行为
	/// </summary>
	public NTRouter Router;
	
    /// <summary>
	/// 战斗行为
	/// </summary>
	public NTFighter Fighter;
	
	/// <summary>
	/// 队形行为
	/// </summary>
	public NTFormation Formation;

    /// <summary>
    /// 队员信息
    /// </summary>
    public NTMemberControl MemberInfomation;
	
    /// <summary>
    /// 队伍位置节点信息
    /// </summary>
    public NTPosController PosCenter;

    /// <summary>
    /// 队伍实时状态
    /// </summary>
    public NTeamState State;

    /// <summary>
    /// 上一状态
    /// </summary>
    public NTeamState LastState;

    /// <summary>
    /// 目标层
    /// </summary>
    public LayerMask Layer;

    /// <summary>
    /// 敌方队员
    /// </summary>
    public List<NUnit> EnemyList;

    protected  override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H,object _Data)
    {
        // Returns true only when the base class accepts the message; 11301 has no action of its
        // own.
        if(base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case 11301:
                    
                    break;
            }
            return true;
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        // Registers interest in message 11301 alongside the base class's IDs.
        _ListOfID.Add(11301);
    }

	protected void Awake()
	{
		Router = GetComponentInChildren<NTRouter>();
		Fighter = GetComponentInChildren<NTFighter>();
		Formation = GetComponentInChildren<NTFormation>();
		MemberInfomation = GetComponentInChildren<NTMemberControl>();
		PosCenter = GetComponentInChildren<NTPosController>();
	}

	
    public void Init()
    {
        State = NTeamState.tsIniting;
        // LastState is only written here.
        LastState = State;
        LoadMember();
        LoadRoute();
    }

    protected void LoadMember()
    {

    }

    protected void LoadRoute()
    {
        Router.Load();
    }

	public void Route() 
	{
		State = NTeamState.tsRouting;
		Router.Open ();
	}

    public void FightReady()
    {
        State = NTeamState.tsFightReady;
    }
    
    public void Fight()
    {
        State = NTeamState.tsFighting;
    }
    
    public void Over()
    {
        State = NTeamState.tsOver;
    }

    protected void Runer()
    {
        switch (State)
        {
            case NTeamState.tsNone:
                break;
            case NTeamState.tsIniting:
                break;
            case NTeamState.tsRouting:
                RunRouting();
                break;
            case NTeamState.tsFightReady:
                break;
            case NTeamState.tsFighting:
                RunFighting();
                break;
            case NTeamState.tsOver:
                break;
        }
    }

    /// <summary>
    /// 协程-开始战斗
    /// </summary>
    /// <param name="_round"></param>
    /// <returns></returns>
    public IEnumerator ReadyFight(NBRound _round)
    {
        // StartFight has already set tsFightReady, for which RunerLocal sends no moves; IsSync
        // then measures against the routing targets.
        Formation.RunerLocal();
        while(!Formation.IsSync)
        {
            // yield return 0 waits one frame between checks.
            yield return 0;
        }
        // The round is set before Load and Open, and the state switches to tsFighting last. This
        // means Runer only calls Fighter.Runer after the fighter is opened.
        Fighter.SetRound(_round);
        Fighter.Load();
        Fighter.Open();
        Fight();
        
        yield return 0;
    }

    /// <summary>
    /// 运行行进
    /// </summary>
    private void RunRouting()
    {
        // Marching pauses whenever any registered member is outside the routing target distance.
        if(Formation.IsSync)
        {
            Router.Runer();
        }
    }

    /// <summary>
    /// 运行战斗
    /// </summary>
    private void RunFighting()
    {
        
        Fighter.Runer();
    }
    
    void OnTriggerEnter( UnityEngine.Collider other )
    {
        if(other.gameObject == null)
        {
            return;
        }
        // Layer mask test: a collider on layer 8 gives bit 256 and passes only if Layer includes
        // that bit.
        if (((1 << other.gameObject.layer) & Layer.value) != 0)
        {
            NBRound round = other.gameObject.GetComponent<NBRound>();
            if (round != null)
            {
                OnRoundCollider(round);
            }
        }
    }

    protected void OnRoundCollider(NBRound _round)
    {
        Router.Close();
        // Disabling the collider stops further rounds from triggering while this fight starts;
        // OpenCollider turns it back on.
        if(collider != null)
        {
            this.collider.enabled = false;
        }
        StartFight(_round);
    }

    /// <summary>
    /// 开启碰撞箱
    /// </summary>
    public void OpenCollider()
    {
        if (collider != null)
        {
            this.collider.enabled = true;
        }
    }

    private void StartFight(NBRound _round)
    {
        FightReady();
        StartCoroutine(ReadyFight(_round));
    }

    void FixedUpdate()
    {
        Runer();
    }

    protected List<NUnit> SortUnitOfHP(bool _Smaller , List<NUnit> _WhoListNeedSort)
    {
        if(_WhoListNeedSort == null)
        {
            return null;
        }
        // Null units are skipped, but Index still counts them, so SourceIndex points into the
        // original list.
        List<SortData> Datas = new List<SortData>();

        int Index = 0;
        foreach (NUnit Unit in _WhoListNeedSort)
        {
            if (Unit != null)
            {
                SortData TSortData = new SortData();
                TSortData.Value = Unit.Attribute.NowHP;
                TSortData.SourceIndex = Index;
                Datas.Add(TSortData);
            }
            Index++;
        }

        // Sorts ascending by NowHP. For an empty list Count-1 is -1, and QuikeSort returns from
        // that at once.
        QuikeSort(ref Datas , 0 , Datas.Count - 1);
        
        // Places each element at its sorted position by source index; null entries go to the end.
        Index = 0;
        // The loop reads from this copy because it overwrites the list it would otherwise be
        // reading.
        List<NUnit> SourceUnits = new List<NUnit>(_WhoListNeedSort);
        foreach (var TempData in Datas)
        {
            _WhoListNeedSort[Index] = SourceUnits[TempData.SourceIndex];
            
            Index++;
        }
        // Example: [A(30), null, B(10)] becomes [B, A, null].
        for (; Index < _WhoListNeedSort.Count; Index++)
        {
            _WhoListNeedSort[Index] = null;
        }

        // The same list instance is returned, now reordered.
        return _WhoListNeedSort;
    }

    /// <summary>
    /// 快排算法
    /// </summary>
    /// <param name="_Parmas"></param>
    /// <param name="_left">左边界</param>
    /// <param name="_right">右边界</param>
    public void QuikeSort(ref List<SortData> _Parmas, int _left, int _right)
    {
        if (_left > _right)
        {
            return;
        }
        // The first element is the pivot. R scans before index, so the meeting point holds a value
        // no greater than the pivot. Equal values may change order.
        SortData Temp = _Parmas[_left];
        int L = _left;
        int index = _left;
        int R = _right;

        while (index != R)
        {
            for (; _Parmas[R].Value >= Temp.Value && index < R ; R--)
            {
            }
            for (; _Parmas[index].Value <= Temp.Value && index < R ; index++)
            {
            }
            if (index < R)
            {
                SortData T = _Parmas[index];
                _Parmas[index] = _Parmas[R];
                _Parmas[R] = T;
            }
        }
        // Example: [3,1,4] with pivot 3: R stops at 1, index meets it at position 1, and the swap
        // gives [1,3,4].
        _Parmas[_left] = _Parmas[index];
        _Parmas[index] = Temp;

        QuikeSort(ref _Parmas, _left, index - 1);
        QuikeSort(ref _Parmas, index + 1, _right);
    }

    protected List<NUnit> SortUnitOfThreat(bool _Smaller, List<NUnit> _WhoListNeedSort)
    {


        return null;
    }

    /// <summary>
    /// Pairs a sort key with the entry's position in the list being sorted.
    /// </summary>
    public class  SortData
    {
        public float Value;
        public int SourceIndex;
    }
}
