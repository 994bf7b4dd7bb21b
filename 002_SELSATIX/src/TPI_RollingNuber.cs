/*
 * Animates a Text from the number it shows toward a target. It counts at m_Speed per second, but
 * speeds up so the roll finishes within m_MinTime seconds, and it can shorten large values with
 * suffixes from m_ShortEnd. SetNumber records the target and starts a single coroutine. The
 * coroutine steps m_CurrentNum each frame and writes the floored value until it passes the target.
 * Disabling the object stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class TPI_RollingNuber : MonoBehaviour 
{
	/// <summary>
	/// 数字
	/// </summary>
	public UnityEngine.UI.Text m_Number;
	/// <summary>
	/// 滚动速度
	/// </summary>
	public float m_Speed;
	/// <summary>
	/// 短显示开关
	/// </summary>
	public bool m_UseShortShow;
	/// <summary>
	/// 短显示时缀词
	/// </summary>
	public string[] m_ShortEnd;
	/// <summary>
	/// 目标数字
	/// </summary>
	float m_TargetNum;
	/// <summary>
	/// 当前数字
	/// </summary>
	public float m_CurrentNum;
	/// <summary>
	/// 是否正在更新
	/// </summary>
	bool m_Updating;
	/// <summary>
	/// 短显示时缀词个数
	/// </summary>
	int m_EndCount;

	public float m_MinTime = 2.0f;

	private bool UseMinTime = false;

	private float RealSpeed;

	public bool AutoPlayDefaltNum = false;

	public float DefaltNum = 1;
	void FixedUpdate()
	{
	
	}

	void OnEnable()
	{
		// A roll cut off by a deactivation goes on when the object is shown again.
		if(m_Updating)
		{
			StartCoroutine(__UpdateNum());
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	public void Awake()
	{
		m_EndCount = m_ShortEnd.Length;
		// The roll time is never capped below one second.
		if(m_MinTime < 1f)
		{
			m_MinTime = 1f;
		}
		__SetNumber(0);
	}

	public void Start()
	{
		if(AutoPlayDefaltNum)
		{
			SetNumber(DefaltNum);
		}
	}




	public void SetNumber(float _Num)
	{
		m_TargetNum = _Num;

		// A change of less than one unit starts no roll and leaves the speed as it was, though a
		// roll already running heads for the new target.
		if(Mathf.Abs(m_TargetNum - m_CurrentNum) < 1f)
		{
			return ;
		}
		float DeltaDist = Mathf.Abs(m_TargetNum - m_CurrentNum);
		// Example: m_Speed 100 and m_MinTime 2 with a gap of 1000 would take 10 seconds, so the
		// speed is raised to 500 to finish in 2.
		if(DeltaDist/m_Speed >m_MinTime)
		{
			RealSpeed = DeltaDist/m_MinTime;
		}
		else
		{
			RealSpeed = m_Speed;
		}
		if(!m_Updating)
		{
			m_Updating = true;
			StartCoroutine(__UpdateNum());
		}

	}

	private IEnumerator __UpdateNum()
	{
		yield return null;
		while(true)
		{
			float Delta = m_TargetNum - m_CurrentNum;
			float Dir = 0f;
			if(Mathf.Abs(Delta) > 0f)
			{
				Dir = Delta/Mathf.Abs(Delta);
			}
			m_CurrentNum += Dir*RealSpeed*Time.deltaTime;

			float TestDelta = m_TargetNum - m_CurrentNum;
			// A sign change between the gap before and after the step means the target was passed,
			// so the value snaps to it and the loop ends.
			if(Delta*TestDelta < 0f)
			{
				m_CurrentNum = m_TargetNum;

				__SetNumber(Mathf.FloorToInt(m_CurrentNum));
				break;
			}

			__SetNumber(Mathf.FloorToInt(m_CurrentNum));

			yield return null;
		}
		m_Updating = false;
	}
	void __SetNumber(int _Num)
	{
		if(m_UseShortShow)
		{
			string ShortEnd = string.Empty;
			int Short_x_E = -1;
			if(_Num >=1000)
			{
				
				// Short_x_E picks the suffix: 1000 to 999999 give index 0, millions give 1, and
				// the index is clamped to the last suffix. The number is then divided by 1000 to
				// the power of index + 1, so 25000 shows as 25 with the first suffix.
				Short_x_E = Mathf.FloorToInt(Mathf.Log((float)_Num,1000)) -1;
			}
			if(Short_x_E >=0)
			{
				if(Short_x_E >= m_EndCount)
				{
					Short_x_E = m_EndCount - 1;
				}
				ShortEnd = m_ShortEnd[Short_x_E];

			}
			if(m_Number !=null )
			{
				_Num /= (int)Mathf.Pow(1000f ,(Short_x_E*1.0f + 1.0f));
				m_Number.text = _Num.ToString()+ShortEnd;
			}
		}
		else
		{
			if(m_Number !=null )
			{
				m_Number.text = _Num.ToString();
			}
		}
	}
}
