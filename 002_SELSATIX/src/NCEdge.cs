/*
 * Hit volume that opens its trigger collider for a timed window and runs a heal or damage executor
 * when the target unit enters it. Awake turns the object into a frozen, gravity-free trigger on a
 * fixed physics layer and stamps a type value into the top byte of m_ID. TrigerEdge combines the
 * owner's attack with the given attack and starts a hand-driven iterator that FixedUpdate steps
 * once per physics step, keeping the collider on until the end time. StopEdge pulls that end time
 * into the past. OnTriggerEnter filters by layer mask and by the Target unit before CalcDamage
 * runs.
 */
using UnityEngine;
using SELSATIX.U3D.Sprite;
using System.Collections;
using SELSATIX.U3D;

[RequireComponent(typeof(Rigidbody))]
public class NCEdge : NSprite, IOwnerable<NUnit>
{
	/// <summary>
	/// Physics layer index that SubAwake assigns to this object.
	/// </summary>
	public const int m_CombatPhyLayerIndex = 14;
    protected NUnit mOwner = null;
    public NUnit Owner
    {
        get { return mOwner; }
        set { mOwner = value; }
    }
	
	[HideInInspector]
	public int FromActionType;//1:技能,2:buff
	
	/// <summary>
	/// Attack handed in by TrigerEdge; mFinalAtt holds it combined with the owner's attack.
	/// </summary>
	private ObteTia.TPAttacky mAtt;
	private ObteTia.TPAttacky mFinalAtt;
	
	public bool isIncludeCharacterAttributeAtt = true;
	public bool DestroyWhenEffect = true;
	public float DestroyDelay = 0.3f;
	
	public NBuff m_Buff = null;
	
	protected NUnit Target = null;
	
	[HideInInspector]
	public int m_MeleeEffectParam = -1;
	
	public GameObject Mod_TargetMountEff;
	public NMountType MountEff_TargetMount = NMountType.mtFocus;
	public GameObject m_InstaneMod_TargeMountEff;
	
	protected override void Awake()
	{
		base.Awake();
		SubAwake();
		
		// The mask clears bits 24-27 and bit 31, and the addition sets bit 24. For example, m_ID 0
		// becomes 0x01000000, so GetIDType returns 1.
		m_ID = ( m_ID & 0x70FFFFFF );
		m_ID += (int)( 1 << 24 );
	}

	/// <summary>
	/// Requires a non-null _owner, because GetComponent is called on it. The final attack is the
	/// owner's attack (restrain factor 1) plus mAtt when the owner has attributes and
	/// isIncludeCharacterAttributeAtt is set; otherwise it is a default attack plus mAtt.
	/// </summary>
	public void RequestSetOwner(GameObject _owner )
    {
		mOwner = _owner.GetComponent<NUnit>();
		if (this.mFinalAtt==null)
		{
			mFinalAtt = new ObteTia.TPAttacky();
		}
		if (this.mOwner != null && this.mOwner.Attribute != null && this.isIncludeCharacterAttributeAtt)
		{
			ObteTia.TPAttacky OwnerAtt = mOwner.Attribute.GetAtt(1);
			
			mFinalAtt = OwnerAtt + this.mAtt;
		}else
		{
			ObteTia.TPAttacky OwnerAtt = new ObteTia.TPAttacky();
			
			mFinalAtt = OwnerAtt + this.mAtt;
		}
	}

	public void RequestSetFromeActionType(int _Type)
	{
		this.FromActionType = _Type;
	}
	
	
	public bool m_TrigerMeleeEffect = false;

	private void DisableSprite()
    {
        NSprite[] sprites = this.transform.GetComponents<NSprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].enabled = false;
        }
    }
	
	float m_TrigerStartTime ;
	System.Collections.IEnumerator TrigerIT;

	/// <summary>
	/// Calling this while a window is already running only replaces the attack and moves the end
	/// time; the running iterator is kept. Enabling the component is needed so that FixedUpdate
	/// steps the iterator. For example, a duration of 0.5 at time 10 keeps the collider open until
	/// the first step at or after 10.5.
	/// </summary>
	public void TrigerEdge(ObteTia.TPAttacky _Attack, float _Duration)
	{
		this.mAtt = _Attack;
		if (this.mOwner != null && this.mOwner.Attribute != null && this.isIncludeCharacterAttributeAtt)
		{
			ObteTia.TPAttacky OwnerAtt = mOwner.Attribute.GetAtt(1);
			
			mFinalAtt = OwnerAtt + this.mAtt;
		}else
		{
			ObteTia.TPAttacky OwnerAtt = new ObteTia.TPAttacky();
			
			mFinalAtt = OwnerAtt + this.mAtt;
		}
		
		m_TrigerStartTime = Time.time + _Duration;
		
		if( TrigerIT == null )
		{
			TrigerIT = __TrigerRunner();
			enabled = true;
		}
	}

	/// <summary>
	/// Setting the end time one second back makes the runner's loop exit on its next step. The
	/// collider is closed at once rather than waiting for that step.
	/// </summary>
	public void StopEdge()
	{
		if( TrigerIT != null ||
			((Time.time - m_TrigerStartTime) < 0) )
		{
			m_TrigerStartTime = Time.time - 1.0f;
			m_Collider.enabled = false;
		}
	}

	System.Collections.IEnumerator __TrigerRunner()
	{
		// Wakes a sleeping rigidbody before the collider opens.
		if( (m_Rigi !=null) )
		{
			m_Rigi.WakeUp();
		}
		if( m_Collider == null )
		{
			yield break;
		}
		
		m_Collider.enabled = true;
		// This one-step yield keeps the collider open for at least one physics step, even when the
		// duration is zero.
		yield return null;
		while( (Time.time - m_TrigerStartTime) < 0 )
		{
			yield return null;
		}
		m_Collider.enabled = false;
        
	}

	/// <summary>
	/// The iterator is stepped here instead of through StartCoroutine, so its timing follows
	/// physics steps. When the iterator finishes, the reference is cleared and the component
	/// disables itself until the next TrigerEdge.
	/// </summary>
	void FixedUpdate()
	{
		if( TrigerIT != null )
		{
			if( TrigerIT.MoveNext() == false )
			{
				TrigerIT = null;
				enabled = false;
			}
			
		}
		else
		{
			
		}
	}
	
	protected Collider m_Collider;
	protected Rigidbody m_Rigi;
	
	public LayerMask m_HitLayer;
	
	protected void SubAwake()
	{
		gameObject.layer = m_CombatPhyLayerIndex;
		m_Rigi = gameObject.GetComponent<Rigidbody>();
		if( (m_Rigi !=null) )
		{
			m_Rigi.useGravity = false;
			// All position and rotation axes are frozen, so physics never moves the volume.
			m_Rigi.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		}
		
		m_Collider = gameObject.GetComponent<Collider>();
		if( m_Collider != null )
		{
			m_Collider.isTrigger = true;
			m_Collider.enabled = m_OpenWhenStart;
		}
	}
	
	public int m_ID;
	
	/// <summary>
	/// Returns everything above bit 23, including bits 28-30, which Awake keeps.
	/// </summary>
	public static int GetIDType( int _ID )
	{
		int Result =  (_ID >> 24);
		return Result;
	}
	
	/// <summary>
	/// Extracts bits 16-23. For example, 0x01020000 gives camp code 2.
	/// </summary>
	public static int GetCampCode( int _ID )
	{
		int Result = (_ID & 0x00FF0000 );
		Result >>= ( 2*8);
		return Result;
	}

	public bool m_OpenWhenStart = true;
	
	public void OnTriggerEnter( Collider _other )
	{
		// For example, an object on layer 9 gives flag 512, which must be set in m_HitLayer or the
		// hit is ignored.
		int layerFlag = 1 << _other.gameObject.layer;
		if( (layerFlag & m_HitLayer.value) == 0  )
		{
			return ;
		}
		
		var otherUnit = _other.GetComponent<TPRelationUnit>();
		if( (otherUnit == null || otherUnit.m_NUnit == null) ||
			( otherUnit.m_NUnit != Target ) )
		{
			//Not Hit Trager:
			return ;
		}
		CalcDamage( Target );
	}

	/// <summary>
	/// Requires an NSDOTweenSprite on this object that is actually an NSDoTweenSprite_Target,
	/// because of the cast. Each OR test is true only when the model's bits are a subset of that
	/// flag. Heal is tested first, so a model matching both takes the heal path.
	/// </summary>
	protected void CalcDamage(NUnit target)
	{
		if (mOwner == null || target == null )
		{
			return ;
		}
		NSDoTweenSprite_Target HitSprite = (NSDoTweenSprite_Target)( this.GetComponent<SELSATIX.U3D.Sprite.NSDOTweenSprite>() );
		
		NKCollecter.NKTargetModel ModelType = HitSprite.m_Executer.TargetModel;
		
		if( ( ModelType | NKCollecter.NKTargetModel.tmHeal ) == NKCollecter.NKTargetModel.tmHeal )
		{
			NKHealer HealerExecutor = new NKHealer();
			HealerExecutor.Execute( mOwner, HitSprite, target );
		}
		else if( ( ModelType | NKCollecter.NKTargetModel.tmDamage ) == NKCollecter.NKTargetModel.tmDamage )
		{
            if("HEALALL" == HitSprite.m_Executer.flag)
            {
                //基于基础攻击力的血量恢复
                ObteTia.TPAttacky tAttacy = mOwner.Attribute.GetAtt(1f);
                // With the HEALALL flag, the damage executor is skipped when the owner's base
                // attack is below 0.1.
                if (tAttacy.ATK < 0.1f)
                {
                    return;
                }
            }
            
            
			NKDamager DamageExecutor = new NKDamager();
			DamageExecutor.Execute( mOwner, HitSprite, target );
		}
	}
    
    /// <summary>
    /// Removes the mount effect instance this edge created, if there is one.
    /// </summary>
    public void OnDestroy()
	{
		if(m_InstaneMod_TargeMountEff!=null)
		{
			GameObject.DestroyImmediate(m_InstaneMod_TargeMountEff);
		}
	}
	
}
