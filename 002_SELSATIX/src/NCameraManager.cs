/*
 * Holds the scene camera, its follow target and the current zone token, and registers the first
 * instance as the static Instance. Zone tokens supply the camera's position, speed, move mode,
 * angle, distance and look-at offset; the getters fall back to fixed defaults when no zone is set.
 * Camera shakes start now or after a delay through the CameraShake singleton. A slow-motion timer
 * is measured in real time and stepped by hand in Update.
 */
using UnityEngine;
using System.Collections;

public class NCameraManager : MonoBehaviour 
{
	/// <summary>
	/// ControlPlane is 0, so FollowTarget is 1 and FXControl is 2.
	/// </summary>
	public enum CameraMoveMode
	{
		ControlPlane = 0,
		FollowTarget,
		FXControl
	}
	private static NCameraManager mInstance;
	public static NCameraManager Instance
	{
		get
		{
			return mInstance;
		}
	}

	public NPCameraFollow mCamera;				//相机本身
	public Transform mTarget;					//相机跟踪的目标对象
	public NCameraZoneToken mCurrentZone;		//当前相机所处的空间区域ID
	/// <summary>
	/// Deadline in Time.realtimeSinceStartup, so it runs out at the same pace whatever
	/// Time.timeScale is.
	/// </summary>
	private float mTimeScaleTimer;				//被减速效果时间控制
	private IEnumerator mTimeScaleRunner;
	





	//CameraFX Control============================================================================================
	private ThinksquirrelSoftware.Utilities.CameraShake m_Shake;
	public static void ShakeCamera(float _Delay, int numberOfShakes,Vector3 shakeAmount,Vector3 rotationAmount,
	                                         float  distance,float  speed,float  decay,bool multiByTimeSacle,System.Action _Callback)
	{
		if(mInstance!=null)
		{
			// Delays of 0.01 s or less shake in the same frame instead of going through a
			// coroutine.
			if(_Delay <= 0.01f)
			{
				mInstance._ShakeCamera(numberOfShakes,shakeAmount,rotationAmount,
				                       distance,speed,decay,multiByTimeSacle,_Callback);
			}
			else
			{
				mInstance._ShakeCamera(_Delay, numberOfShakes,shakeAmount,rotationAmount,distance,speed,decay,multiByTimeSacle,_Callback);
			}
		}
	}

	private void _ShakeCamera(int numberOfShakes,Vector3 shakeAmount,Vector3 rotationAmount,
	                          float  distance,float  speed,float  decay,bool multiByTimeSacle,System.Action _Callback)
	{
		if(m_Shake == null)
		{
			// The shake singleton is fetched lazily and cached; if none exists, the shake and its
			// callback are skipped.
			m_Shake = ThinksquirrelSoftware.Utilities.CameraShake.instance;
		}
		if(m_Shake!=null)
		{
			m_Shake.DoShake(numberOfShakes,shakeAmount,rotationAmount,distance,speed,decay,0,multiByTimeSacle,_Callback);
		}
	}


	private void _ShakeCamera(float _Delay,int numberOfShakes,Vector3 shakeAmount,Vector3 rotationAmount,
	                          float  distance,float  speed,float  decay,bool multiByTimeSacle,System.Action _Callback)
	{
		StartCoroutine(_ShakeCameraDelay(_Delay, numberOfShakes,shakeAmount,rotationAmount,
		                                distance,speed,decay,multiByTimeSacle, _Callback));
	}
	IEnumerator _ShakeCameraDelay(float _Delay,int numberOfShakes,Vector3 shakeAmount,Vector3 rotationAmount,
	                          float  distance,float  speed,float  decay,bool multiByTimeSacle, System.Action _Callback)
	{
		// WaitForSeconds counts scaled time, so an active slow-motion effect lengthens the delay.
		yield return new WaitForSeconds(_Delay);
		if(m_Shake == null)
		{
			m_Shake = ThinksquirrelSoftware.Utilities.CameraShake.instance;
		}
		if(m_Shake!=null)
		{
			m_Shake.DoShake(numberOfShakes,shakeAmount,rotationAmount,distance,speed,decay,0,multiByTimeSacle,_Callback);
		}
	}
	//=================================================================================================================





	void Awake()
	{
		// Only the first instance to wake registers; later ones leave Instance unchanged.
		if(mInstance == null)
		{
			mInstance = this;
		}
	}
	void Start ()
	{
		// Applies the zone, target and camera set in the Inspector; Init() repeats the same steps
		// for later calls.
		if(mCurrentZone!=null&&mTarget!=null&&mCamera!=null)
		{
			mCamera.SetFocus(mTarget);
			mCurrentZone.SetTargetAndCamera(mTarget,mCamera,null);
			mCamera.transform.position = GetCameraPos();
		}
	}
	
	public void Init()
	{
		if(mCurrentZone!=null&&mTarget!=null&&mCamera!=null)
		{
			mCamera.SetFocus(mTarget);
			mCurrentZone.SetTargetAndCamera(mTarget,mCamera,null);
			mCamera.transform.position = GetCameraPos();
		}
	}
	public void Init(Transform _Target,NCameraZoneToken _Token)
	{
		if(_Token!=null&&_Target!=null)
		{
			mCurrentZone = _Token;
			mTarget = _Target;
			if(mCamera!=null)
			{
				mCamera.SetFocus(mTarget);
			}
			mCurrentZone.SetTargetAndCamera(mTarget,mCamera,null);
			mCamera.transform.position = GetCameraPos();
		}
	}

	public void OnTargetEnterZone(NCameraZoneToken _Zone)
	{
		// Re-entering the current zone does nothing, and zone changes are ignored while the camera
		// is in FXControl mode, so a running effect is not interrupted.
		if(mCurrentZone == _Zone)
		{
			return;
		}
		if(mCamera.GetCameraMode() == CameraMoveMode.FXControl)
		{
			return;
		}
		NCameraZoneToken OldToken = mCurrentZone;
		mCurrentZone.Release();
		mCurrentZone = _Zone;
		// The new zone receives the previous token after that token has been released.
		mCurrentZone.SetTargetAndCamera(mTarget,mCamera,OldToken);
		mCamera.OnChangeZone();
	}

	public Vector3 GetCameraPos()
	{
		// Defaults without a zone: zero position, speed 0, FollowTarget, no fixed angle, forward
		// look direction, distance 10 and zero offset.
		if(mCurrentZone == null)
		{
			return Vector3.zero;
		}
		return mCurrentZone.GetCameraPos();
	}
	public float GetSpeed()
	{
		if(mCurrentZone == null)
		{
			return 0.0f;
		}
		return mCurrentZone.mCameraMoveSpeed;
	}

	public CameraMoveMode GetMoveMode()
	{
		if(mCurrentZone == null)
		{
			return CameraMoveMode.FollowTarget;
		}
		return mCurrentZone.mCameraMoveMode;
	}

	public bool IsFixedAngle()
	{
		if(mCurrentZone == null)
		{
			return false;
		}
		return mCurrentZone.mFixedCameraAngle;
	}

	public Vector3 GetFixedCameraLookDir()
	{
		if(mCurrentZone == null)
		{
			return Vector3.forward;
		}
		return mCurrentZone.mFixedCameraLookDir;
	}

	public float GetCameraDistance()
	{
		if(mCurrentZone == null)
		{
			return 10;
		}
		return mCurrentZone.mCameraDistance;
	}

	public Vector3 GetLookAtOffSet()
	{
		if(mCurrentZone == null)
		{
			return Vector3.zero;
		}
		return mCurrentZone.mLookAtOffSet;
	}

	public void TimeScaleEffect(float _Scale,float _Duration)
	{
		// Repeated calls overwrite the scale and deadline but keep the one runner. Example: at
		// real time 10 s, TimeScaleEffect(0.2, 0.5) sets the deadline to 10.5; a second call at
		// 10.3 with (0.5, 1) moves it to 11.3 and the scale to 0.5.
		mTimeScaleTimer = Time.realtimeSinceStartup + _Duration;
		Time.timeScale = _Scale;
		if(mTimeScaleRunner == null)
		{
			mTimeScaleRunner = TimeScaleRunner();
		}
	}

	IEnumerator TimeScaleRunner()
	{
		while((mTimeScaleTimer - Time.realtimeSinceStartup) > 0.0f)
		{
			yield return null;
		}
		Time.timeScale = 1.0f;
	}

	void Update()
	{
		// The runner is stepped here instead of with StartCoroutine; once it has reset timeScale
		// to 1 and finished, it is cleared so the next call creates a fresh one.
		if(mTimeScaleRunner!=null && !mTimeScaleRunner.MoveNext())
		{
			mTimeScaleRunner = null;
		}
	}
}
