/*
 * Moves a filled Image toward a target percentage at m_Speed per second, and places a light spot
 * and an optional node on a path between m_Start and m_End that follows the fill. SetValue clamps
 * the target and starts a single coroutine, which steps the current value each frame until it is
 * within 0.001; SetValueIm jumps straight there. Positions come from the X and Y curves, evaluated
 * at the percent and used as lerp factors between the two anchors' world positions, and
 * m_SpotAlpha sets the spot's transparency.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TPI_StateBarWithLightSpot : MonoBehaviour 
{
	public UnityEngine.UI.Image m_Bar;
	public UnityEngine.UI.Image m_LightSpot;
	public Transform MoveNode;
	public Transform m_Start;
	public Transform m_End;
	public AnimationCurve m_XCurve;
	public AnimationCurve m_YCurve;
	public AnimationCurve m_SpotAlpha;

	Color SpotColor;

	[SerializeField]
	private float m_TargetPercent;
	float m_CurrentPercent;
	bool m_Updating;
	public float m_Speed = 1.0f;

	public bool isImmedfill = true;


	Vector3 SpotPos =Vector3.zero;


	// Use this for initialization
	public void Start () 
	{
		if(m_LightSpot !=null)
		{
			SpotColor = m_LightSpot.color;
		}
		// The bar starts empty, whatever the Image was set to.
		__SetValue(0f);
	}


	public void SetValueIm(float _Percent)
	{
		_Percent = Mathf.Clamp01(_Percent);
		m_TargetPercent = _Percent;
		// Setting the current value too means a running coroutine finds no gap and stops on its
		// next step.
		m_CurrentPercent = m_TargetPercent;
		__SetValue(m_TargetPercent);
	}

	public void SetValue(float _Percent)
	{
		_Percent = Mathf.Clamp01(_Percent);
		m_TargetPercent = _Percent;
		if(Mathf.Abs(m_TargetPercent - m_CurrentPercent) < 0.001f)
		{
			return;
		}

			if(!m_Updating)
			{

				m_Updating = true;
				StartCoroutine(__UpdateValue());
			}
	}


	void OnEnable()
	{
		if(m_Updating)
		{
			StartCoroutine(__UpdateValue());
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator __UpdateValue()
	{
        
		yield return null;
		while(true)
		{
			float DeltaDir  = m_TargetPercent - m_CurrentPercent;
			if(Mathf.Abs(DeltaDir) > 0f)
			{
				DeltaDir /= Mathf.Abs(DeltaDir);
			}
			else
			{
				DeltaDir = 0f;
			}

			m_CurrentPercent += DeltaDir*m_Speed*Time.deltaTime; 
			float ResDelta = m_TargetPercent - m_CurrentPercent;
			// DeltaDir times the remaining gap is the distance still to go in the direction of
			// travel. Once it drops under 0.001, or turns negative after an overshoot, the value
			// snaps to the target.
			if(DeltaDir*ResDelta < 0.001f)
			{
				m_CurrentPercent = m_TargetPercent;
				__SetValue(m_CurrentPercent);
				break;
			}
			__SetValue(m_CurrentPercent);
			yield return null;
		}
		m_Updating = false;

	}

	void __SetValue(float _Percent)
	{
		_Percent = Mathf.Clamp01(_Percent);

		if(m_Bar != null)
		{
			m_Bar.fillAmount = _Percent;
		}

		if(m_LightSpot != null && m_Start !=null && m_End !=null)
		{
			float XResPercent = m_XCurve.Evaluate(_Percent);
			float YResPercent = m_YCurve.Evaluate(_Percent);
			// Example: an X curve output of 0.25 with start x 0 and end x 200 puts the spot at x
			// 50; z is taken from m_Start.
			SpotPos.x = Mathf.Lerp(m_Start.position.x,m_End.position.x,XResPercent);
			SpotPos.y = Mathf.Lerp(m_Start.position.y,m_End.position.y,YResPercent);
			SpotPos.z = m_Start.position.z;
			m_LightSpot.transform.position = SpotPos;
			SpotColor.a = m_SpotAlpha.Evaluate(_Percent);
			m_LightSpot.color = SpotColor;
		}
		if(MoveNode != null && m_Start !=null && m_End !=null)
		{
			float XResPercent = m_XCurve.Evaluate(_Percent);
			float YResPercent = m_YCurve.Evaluate(_Percent);
			SpotPos.x = Mathf.Lerp(m_Start.position.x,m_End.position.x,XResPercent);
			SpotPos.y = Mathf.Lerp(m_Start.position.y,m_End.position.y,YResPercent);
			SpotPos.z = m_Start.position.z;
			MoveNode.position = SpotPos;
		}
	}
}
