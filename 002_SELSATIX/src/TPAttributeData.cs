/*
 * Per-unit HP and attribute store. InitCProps parses the c-prop string into a TPAttribute and sets
 * AttributeIsReady; until then, most getters return 0 or -1. cPropDict caches one value per c-prop
 * type, and an entry is reread from UnitAttribute only after CheckRelationChange marks it changed,
 * which AddAnnexGroup and RemoveAnnexGroup do before modifying the attribute. InitIProps fills
 * iPropDict from a bracketed "type:value" list. Effect applies a hurt value: it shows pop text and
 * an HP bar, clamps NowHP, triggers death and reports life-state changes.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;

public class TPAttributeData : NUSub
{
    private float Relife = 1;
	
	/// <summary>
	/// InitCProps resets this to MaxHP, Effect changes it, and Dead sets it to 0.
	/// </summary>
	public float NowHP = 100;
    
    /// <summary>
    /// Cached value for one c-prop type. IsChanged means the value is stale and must be reread on
    /// the next GetAttributeValue.
    /// </summary>
    public class CAttributeDataEx
    {
        public ObteTia.TP_CPropType CurrentTpye;
		public float value;
		public bool IsChanged;
    }
    public Dictionary<ObteTia.TP_CPropType, CAttributeDataEx> cPropDict = null;
    
    public class IAttributeDataEx
    {
        public TP_IPropType type;
        public float value;
    }
    public Dictionary<TP_IPropType, IAttributeDataEx> iPropDict = null;

    /// <summary>
    /// MaxHP is -1 before InitCProps, so this returns 0 until attributes are ready.
    /// </summary>
    public float Percent
    {
        get
        {
            if (MaxHP < 0)
            {
                return 0;
            }
            return NowHP / MaxHP;
        }
    }
	
    /// <summary>
    /// For example, with MaxHP 100: NowHP 100 gives lsFull, 21 gives lsHealthy, 20 (ratio exactly
    /// 0.2) gives lsNearDeath, and 0 gives lsDead.
    /// </summary>
    public NCLifeState LifeState
    {
        get
        {
            float _Percent = NowHP / MaxHP;
            if (_Percent >= 1)
            {
                return NCLifeState.lsFull;
            }
            else if (_Percent > 0.2f)
            {
                return NCLifeState.lsHealthy;
            }
            else if (_Percent > 0)
            {
                return NCLifeState.lsNearDeath;
            }
            else
            {
                return NCLifeState.lsDead;
            }
        }
    }
	public int LifeBarNum;
	
	public bool mIsBoss = false;

    protected override void Awake()
    {
        base.Awake();
    }
	/// <summary>
	/// Builds the cache on first use and refreshes a stale entry from UnitAttribute before
	/// returning it. Once CreatAttributeExData has run, every enum value has a key, so the indexer
	/// finds it; the else branch covers only an entry that holds null.
	/// </summary>
	public float GetAttributeValue(ObteTia.TP_CPropType Tpye)
	{
        if( !AttributeIsReady )
        {
            return 0;
        }
        if( cPropDict == null )
        {
            cPropDict = new Dictionary<ObteTia.TP_CPropType, CAttributeDataEx>();
            CreatAttributeExData();
        }
        if( cPropDict[Tpye] != null )
        {
			if (cPropDict[Tpye].IsChanged == true)
			{
				cPropDict[Tpye].value = UnitAttribute[Tpye];
				cPropDict[Tpye].IsChanged = false;
				return cPropDict[Tpye].value;
			}else
			{
				return cPropDict[Tpye].value;
			}
        }
        else
        {
            return 0;
        }
	}
    
    /// <summary>
    /// Returns 0 before attributes are ready, before InitIProps, or for a type that was never
    /// listed.
    /// </summary>
    public float GetIAttributeValue(TP_IPropType Tpye)
    {
		if( (!AttributeIsReady)||(iPropDict == null) )
        {
            return 0;
        }
        IAttributeDataEx _Ret = null;
        if( iPropDict.TryGetValue(Tpye, out _Ret) )
        {
            return _Ret.value;
        }
        return 0;
    }
	public void Effect(ObteTia.TPHurt Hurt)
	{
        Effect(Hurt, 1f);
	}
    
    /// <summary>
    /// A negative damage value lowers HP and a positive one heals. For example, Damage -50 with
    /// _Percent 0.5 at NowHP 30 leaves 5. Pop type ends up as follows: always 0 for a boss; 0 for a
    /// hit on a non-boss monster; 100 for a hit on other non-boss units; 200 for a non-boss heal or
    /// zero.
    /// </summary>
    public void Effect(ObteTia.TPHurt Hurt, float _Percent)
    {
        // The state is captured before HP changes, so OnLifeStateChange fires only when the band
        // actually changes.
        NCLifeState OldState = LifeState;
        float _Damage = Hurt.Damage * _Percent;
        // A hit on a boss is added to the raid group damage and starts the bloom effect.
        if (mIsBoss && _Damage < 0)
        {
            TP_RaidBattle_DataCollector.AddGroupDamage(_Damage);
            BeginBloomEff();
        }
		// The info mount is looked up once, then reused.
		if (InfoPos == null && mOwner != null)
		{
			InfoPos = this.mOwner.GetMount("mtInfoRoot");
		}
		int _PopTypeId = mIsBoss ? 0 : 100;
		if( _Damage < 0 )
		{
			if( !this.mIsBoss && mOwner.m_Camp == NUCamp.CAMPTYPE.ciMonster )
			{
				_PopTypeId = 0;
			}
		}
		else
		{
			if( !mIsBoss )
			{
				_PopTypeId = 200;
			}
		}
        // A missed hit shows a configured text instead of the number.
        if (Hurt.isHited == false)
        {
            WorldUIRoot.AddInfo(NFrame.GTConfig["doge"], _PopTypeId, InfoPos);
        }
        else
        {
            WorldUIRoot.AddInfo(_Damage.ToString(), _PopTypeId, InfoPos);
            
        }
        if( !mIsBoss )
		{
            WorldUIRoot.AddHPBar(_PopTypeId, this.mOwner, InfoPos);
        }
        
        // For example, with MaxHP 100 and NowHP 90, a heal of 20 gives 110, which is clamped to
        // 100. A result of 0 or below calls Dead, which sets HP to 0.
        float _Remain = NowHP + _Damage;
        if (_Remain > MaxHP)
        {
            NowHP = MaxHP;
        }
        else if (_Remain > 0)
        {
            NowHP = _Remain;
        }
        else if (_Remain <= 0)
        {
            Dead();
        }
        if (EffMods != null && EffMods.Length > 2)
        {
            // Damage above 0 picks EffMods[0], and zero or negative picks EffMods[1]. The effect
            // is parented at this object's origin.
            int TargetIndex = _Damage > 0 ? 0 : 1;
			
            var _Heart = MonoBehaviour.Instantiate(EffMods[TargetIndex]) as GameObject;
            _Heart.transform.parent = this.transform;
            _Heart.transform.localPosition = Vector3.zero;
        }
        if (OldState!= LifeState)
        {
            OnLifeStateChange();
        }
    }
    
    /// <summary>
    /// LifeState is read from NowHP, so this check runs before NowHP is zeroed. A unit already at 0
    /// HP is not reported dead a second time.
    /// </summary>
    private void Dead()
    {
		if (!AttributeIsReady)
		{
			return;
		}
        if (LifeState == NCLifeState.lsDead)
        {
            return;
        }
		this.enabled = false;
		NowHP = 0;
		this.Owner.UnitDead();
        
    }
    private void OnLifeStateChange()
    {
        
    }
	
	GameObject[] BloomMaterials;
	private void BeginBloomEff()
	{
		if( BloomMaterials != null && BloomMaterials.Length > 0 )
		{
			foreach( GameObject curBloom in BloomMaterials )
			{
				if( curBloom != null )
				{
					// DontRequireReceiver lets objects without a BeginBloom handler be skipped
					// without an error.
					curBloom.SendMessage("BeginBloom", SendMessageOptions.DontRequireReceiver );
				}
			}
		}
	}
    
    #region 属性数据
	Transform InfoPos;

	GameObject[] EffMods;


	ObteTia.TPAttribute UnitAttribute = null;
	
	protected bool AttributeIsReady = false;
	
	/// <summary>
	/// AttributeIsReady must be set before NowHP = MaxHP; otherwise MaxHP would still return -1.
	/// Repeat calls keep the existing attribute object, replace CPT_O, re-seed CPT_B from it and
	/// rebuild the whole cache.
	/// </summary>
	public void InitCProps(string c_data)
	{
		if (string.IsNullOrEmpty(c_data))
		{
			return;
		}
		
		if (UnitAttribute == null)
		{
			UnitAttribute = new ObteTia.TPAttribute();
			UnitAttribute.CPT_B = new ObteTia.TP_CPropGroup();
			UnitAttribute.CPT_D = new ObteTia.TP_CPropGroup();
			UnitAttribute.CPT_P = new ObteTia.TP_CPropGroup();
		}
		UnitAttribute.CPT_O = ObteTia.TP_CPropGroup.CreateFromNStr(c_data);
		UnitAttribute.CPT_B.InitFrom(UnitAttribute.CPT_O);
        AttributeIsReady = true;
        NowHP = MaxHP;
        
        CreatAttributeExData();
		
		InitCProps_Annex();
	}
	
	/// <summary>
	/// Only hero units get extra groups here: each passive skill in the list with a non-empty
	/// c_prop is added as an annex group. Requires Owner to be set.
	/// </summary>
	private void InitCProps_Annex()
	{
		if ( this.Owner.m_UnitTpye == NUnit.UnitTpye.utHero )
		{
			List<NPassiveSkillData> lstSkill = NFrame.Account.GeniusSkill.SkillList(NGeniusSkills.SkillTpye.TT_EVERYONE);
			foreach (NPassiveSkillData skill in lstSkill)
			{
				if(!string.IsNullOrEmpty(skill.c_prop))
				{
					this.AddAnnexGroup(skill.c_prop);
				}
			}
		}
		
	}
    
    /// <summary>
    /// Expects the pairs inside square brackets, separated by EncodeChar, each written as
    /// "Type:value". An unknown type name makes Enum.Parse throw. A value that fails conversion is
    /// logged and left at 0. A type already in iPropDict, including one from an earlier call, makes
    /// Add throw, because the dictionary is not cleared.
    /// </summary>
    public void InitIProps(string i_data)
    {
		if (string.IsNullOrEmpty(i_data))
		{
			return;
		}
        string Content = (string)NLString.Between(i_data, "[", "]");
        string[] TmpPairs = Content.Split(ObteTia.TP_CPropGroup.EncodeChar);
        if( TmpPairs == null || TmpPairs.Length < 1 )
        {
            return ;
        }
        if(iPropDict == null)
        {
            iPropDict = new Dictionary<TP_IPropType,IAttributeDataEx>();
        }
        IAttributeDataEx _sinPair = null;
        foreach( string TmpP in TmpPairs )
        {
            string[] Spi = TmpP.Split(':');
            _sinPair = new IAttributeDataEx();
            _sinPair.type = (TP_IPropType)System.Enum.Parse(typeof(TP_IPropType), Spi[ 0 ]);
            try
            {
                _sinPair.value = System.Convert.ToSingle(Spi[ 1 ]);
            }
            catch (System.Exception e)
            {
                Debug.LogError("--------"+Spi[1]+"-----"+e.Message);
            }

            iPropDict.Add( _sinPair.type, _sinPair );
        }
    }
	
	/// <summary>
	/// Marks each changed type, and every type that AttributeRelationShipTable lists as related to
	/// it, as stale, so cached values are reread on their next read. cPropDict must already be
	/// built, which means InitCProps has run.
	/// </summary>
	public void CheckRelationChange(ObteTia.TPAAnnexGroup tmpGroup)
	{
		
		for(int i = 0,smax = tmpGroup.Count ; i < smax ; ++i)
		{
			ObteTia.TPAAnnex tmpAnnex = tmpGroup[i];
			if(cPropDict[tmpAnnex.Type]==null)
			{
				continue;
			}
			cPropDict[tmpAnnex.Type].IsChanged = true;
			
			AttrubuteRelationShipNode Rs = AttributeRelationShipTable.GetAttrubutRelation(tmpAnnex.Type);
			if(Rs==null)
			{
				continue;
			}
			foreach(ObteTia.TP_CPropType tmpType in Rs.RelationList)
			{

				cPropDict[tmpType].IsChanged = true;
				
			}
		}
		
	}
	
	
    public void AddAnnexGroup(string _AnnexGroupData)
    {
		if (string.IsNullOrEmpty(_AnnexGroupData))
		{
			return;
		}
        ObteTia.TPAAnnexGroup TempAnnexGroup = ObteTia.TPAAnnexGroup.CreateFromNStr(_AnnexGroupData);
        AddAnnexGroup(TempAnnexGroup);
    }
    
    /// <summary>
    /// Entries are marked stale before UnitAttribute changes; the fresh values are read lazily
    /// afterwards.
    /// </summary>
    public void AddAnnexGroup(ObteTia.TPAAnnexGroup _AnnexGroupData )
    {
		if( _AnnexGroupData == null)
		{
			return;
		}
		
		CheckRelationChange(_AnnexGroupData);
        UnitAttribute.Add(_AnnexGroupData);
    }
    
    public void RemoveAnnexGroup(string _AnnexGroupData)
    {
		if (string.IsNullOrEmpty(_AnnexGroupData))
		{
			return;
		}
        ObteTia.TPAAnnexGroup TempAnnexGroup = ObteTia.TPAAnnexGroup.CreateFromNStr(_AnnexGroupData);
        RemoveAnnexGroup(TempAnnexGroup);
    }
    public void RemoveAnnexGroup(ObteTia.TPAAnnexGroup _AnnexGroupData)
	{
		if( _AnnexGroupData == null)
		{
			return;
		}
		
        CheckRelationChange(_AnnexGroupData);
        UnitAttribute.Remove(_AnnexGroupData);
	}
	
	/// <summary>
	/// Clears the cache and rereads every TP_CPropType value, leaving all entries fresh.
	/// </summary>
	public void CreatAttributeExData()
    {
        if (!AttributeIsReady)
        {
            return ;
        }
        if(cPropDict == null)
        {
            cPropDict = new Dictionary<ObteTia.TP_CPropType, CAttributeDataEx>();
        }
        cPropDict.Clear();
		
        foreach (object _enumValue in System.Enum.GetValues(typeof(ObteTia.TP_CPropType)))
        {
            CAttributeDataEx _Sig = new CAttributeDataEx();
            _Sig.CurrentTpye = (ObteTia.TP_CPropType)_enumValue;
            _Sig.value = UnitAttribute[_Sig.CurrentTpye];
			_Sig.IsChanged = false;
            cPropDict.Add( _Sig.CurrentTpye, _Sig );
        }
    }
    
    /// <summary>
    /// Returns -1 before attributes are ready; Percent depends on this negative value.
    /// </summary>
    public float MaxHP
    {
        get
        {
                if (!AttributeIsReady)
                {
                    return -1;
                }
                return (UnitAttribute[ ObteTia.TP_CPropType.CPT_HPMAX]);
            }
                
    }
    
    public float FBHeal
    {
        get
        {
                if (!AttributeIsReady)
                {
                    return -1;
                }
                return (UnitAttribute[ ObteTia.TP_CPropType.CPT_HEL]);
            }
                
    }

	/// <summary>
	/// The restrain factor is passed straight through; NCEdge calls this with 1.
	/// </summary>
	public ObteTia.TPAttacky GetAtt(float restrainR = 1){
		return UnitAttribute.GenarateAtt(restrainR);
	}
	
	public ObteTia.TPDefency GetDef(){
		return UnitAttribute.GenarateDef();
	}
	
    #endregion
    #region 静态调用

    /// <summary>
    /// Same parsing as InitIProps, but builds and returns a new dictionary instead of filling
    /// iPropDict. Returns null for empty input, and throws in the same cases on bad names or
    /// duplicate types.
    /// </summary>
    public static Dictionary<TP_IPropType, IAttributeDataEx> GetIPropDict(string i_data)
    {
        if (string.IsNullOrEmpty(i_data))
        {
			return null;
        }
        string Content = (string)NLString.Between(i_data, "[", "]");
        string[] TmpPairs = Content.Split(ObteTia.TP_CPropGroup.EncodeChar);
        if (TmpPairs == null || TmpPairs.Length < 1)
        {
            return null;
        }
        Dictionary<TP_IPropType, IAttributeDataEx> _Ret = new Dictionary<TP_IPropType, IAttributeDataEx>();
        IAttributeDataEx _sinPair = null;
        foreach (string TmpP in TmpPairs)
        {
            string[] Spi = TmpP.Split(':');
            _sinPair = new IAttributeDataEx();
            _sinPair.type = (TP_IPropType)System.Enum.Parse(typeof(TP_IPropType), Spi[0]);
            try
            {
                _sinPair.value = System.Convert.ToSingle(Spi[1]);
            }
            catch (System.Exception e)
            {
                Debug.LogError("--------"+Spi[1]+"-----"+e.Message);
            }

            _Ret.Add(_sinPair.type, _sinPair);
        }
        return _Ret;
    }
    #endregion
}
