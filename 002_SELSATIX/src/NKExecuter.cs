/*
 * Launches a skill's effect sprites at its targets. Init copies mount, speed, state, flag and
 * damage-percent settings from the owner's skill object and starts loading the effect prefab
 * asynchronously. Execute takes the owner's targets and, in each-target mode, runs a coroutine
 * that spawns one targeted sprite per target from the caster's mount. A HEALALL flag also heals
 * the caster's living allies when that coroutine starts, and OnDestroy destroys whatever SpritPool
 * holds.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using SELSATIX.U3D.Sprite;

public class NKExecuter : NKSub
{

    public NKExecuteModel Model;

	/// <summary>
	/// 技能特效预制体
	/// </summary>
	public GameObject SP_Mod;

	/// <summary>
	/// 目标到挂载点上
	/// </summary>
	public string TargetMount;
	/// <summary>
	/// 调用方到挂载点
	/// </summary>
	public string MountName;
	/// <summary>
	/// 对象渲染速度
	/// </summary>
	public float Speed = 25.0f;
	/// <summary>
	/// 资源路径：Prefabs/Effects/
	/// </summary>
	public string path="Prefabs/Effects/";
	/// <summary>
	/// 一次渲染时间
	/// </summary>
	public float Duration = 0.01F;
	/// <summary>
	/// 是否同步挂点位置
	/// </summary>
	public bool SyncMountPostion = true;

    public NKCollecter.NKTargetModel TargetModel;

    public string state;

    public string flag;

    public float DmgPercent = 1.0F;

    /// <summary>
    /// 实例池
    /// </summary>
    public List<NSprite> SpritPool = new List<NSprite>();
	/// <summary>
	/// 特效池
	/// </summary>
	public List<NSprite> MirroSpritePool = new List<NSprite>();



    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        if (SpritPool == null)
        {
			SpritPool = new List<NSprite>();
        }
		if (MirroSpritePool == null)
		{
			MirroSpritePool = new List<NSprite>();
		}
        //单一技能是否同步挂点信息
        MountName = Owner.SkillObject.MountName;
        SyncMountPostion = Owner.SkillObject.SyncMountPosition == 1 ? true : false;
        Speed = Owner.SkillObject.Speed;
        TargetMount = Owner.SkillObject.TargetMount;
        TargetModel = NKCollecter.NKTargetModel.tmNearestEmeny;
        // A name that is not an NKTargetModel member makes Enum.Parse throw; the catch then keeps
        // tmNearestEmeny.
        try
        {
            TargetModel = (NKCollecter.NKTargetModel)Enum.Parse(typeof(NKCollecter.NKTargetModel), Owner.SkillObject.TargetModel);
        }catch(System.Exception)
        {
            TargetModel = NKCollecter.NKTargetModel.tmNearestEmeny;
        }
        state = Owner.SkillObject.state;
        flag = Owner.SkillObject.flag;

        DmgPercent = Owner.SkillObject.percent;

        // The prefab arrives some frames later, not by the time Init returns.
        StartCoroutine(__Init());
    }


	private IEnumerator<int> __Init()
	{
		// The resource path joins the path prefix with the skill object's SP_Mod name; a missing
		// asset leaves SP_Mod unchanged.
		ResourceRequest ReRq = Resources.LoadAsync<GameObject>(path + Owner.SkillObject.SP_Mod);
		while (!ReRq.isDone)
		{
			yield return 0;
		}
		if (ReRq.isDone && ReRq.asset!=null)
		{
			SP_Mod = (GameObject)ReRq.asset;
		}
	}
    public void Execute()
    {

		Transform[] _TargetMountOfEach = Owner.Targets;
		if (_TargetMountOfEach == null || _TargetMountOfEach.Length < 1)
		{
			return;
		}
        //从调用会获取指定挂点
        //同步技能不需要挂点获取默认使用自身中心位置
        Transform _CasterMount = transform;
		// Without an owning unit, the sprites start from this component's own transform.
		if (Owner.Manager.Owner != null)
		{
			_CasterMount = Owner.Manager.Owner.GetMount(MountName);
		}
		IEnumerator _co=null;
		// Only klmEach builds a runner; the other models leave _co null, so nothing is launched
		// and no HEALALL heal happens.
		switch (Model)
		{
			case NKExecuteModel.klmEach:
				_co = EachModelRuner(_CasterMount, _TargetMountOfEach); break;
			case NKExecuteModel.klmOneByOne: break;
			case NKExecuteModel.klmIterative: break;
		}
		if (_co != null)
		{
			StartCoroutine(_co);
            AddHealToSelf(Owner.Manager.Owner);
        }
    }

	/// <summary>
	/// 群体技能执行引擎
	/// </summary>
	/// <returns></returns>
	IEnumerator EachModelRuner(Transform _mountFrom, Transform[] _mountTo)
	{
		if (_mountTo == null)
		{
			yield break;
		}
		for (int _i = 0; _i < _mountTo.Length; ++_i)
		{
			if (_mountTo[_i] == null)
			{
				continue;
			}
			//此处获取投放目标当前挂点
			NUnit _caster = Owner.Manager.Owner;
			NUnit _target = _mountTo[_i].GetComponent<NUnit>();
			if (_caster != null && _target != null)
			{
				//目标挂载模式
				NSDoTweenSprite_Target _SP = NSDoTweenSprite_Target.Create(_caster, this, _target);
				// A fresh sprite is parented under a mirrored sprite created at the caster mount;
				// a sprite that already has a parent keeps it.
				if (_SP.transform.parent == null)
				{
					NSMirroredSprite _mirrSprite = NSMirroredSprite.CreateMirror(
						_mountFrom,
						SyncMountPostion, //此处是否同步挂点（用于地板出现与障碍移除时改为否）
						false,
						false
						);
					_SP.transform.SetParent(_mirrSprite.transform);
				}
				// Resetting the local pose puts the sprite exactly on its parent's position and
				// rotation.
				_SP.transform.localPosition = Vector3.zero;
				_SP.transform.localRotation = Quaternion.identity;
				//打击实例名称；
				_SP.SendMessage("StartExecute", SendMessageOptions.DontRequireReceiver);
                // Staggers launches by Duration: three targets at 0.01 s start about 0.02 s apart
                // from first to last, and skipped targets add no wait.
                yield return new WaitForSeconds(Duration);
			}
		}
		yield return 1;
	}

    /// <summary>
    /// Scans every unit the manager knows and heals each one that is friendly to the caster and not
    /// dead, through a new NKHealer per unit.
    /// </summary>
    private void DamageFeedback(NUnit caster)
    {
        List<Transform> all = NFUnitManager.Instance.GetAllUnit();
        foreach(Transform tm in all)
        {
            NUnit nu = tm.GetComponent<NUnit>();
            if(NUCamp.Relation(nu.m_Camp , caster.m_Camp, NUCamp.CAMPRELATION.crFriendly))
            {
                if(nu.UnitLifeState() != NCLifeState.lsDead)
                {
                    NKHiter healer = new NKHealer();
                    healer.ExecuteFb(caster, nu);
                }
            }
        }
    }

    private void AddHealToSelf(NUnit caster)
    {
        // Only the exact flag string HEALALL triggers the group heal.
        if ("HEALALL".Equals(flag))
        {
            DamageFeedback(caster);
        }
    }





	public void OnDestroy()
	{
		// Destroys each pooled sprite's GameObject, then empties the list.
		if (SpritPool != null && SpritPool.Count > 0)
		{
			for (int i = 0; i < SpritPool.Count; ++i)
			{
				if (SpritPool[i] != null)
				{
					Destroy(SpritPool[i].gameObject);
					SpritPool[i] = null;
				}
			}
		}
		SpritPool.Clear();
	}

}
