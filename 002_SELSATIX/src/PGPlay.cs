/*
 * Moves the controlled NUnit from WASD keys or the touch pad and keeps the follow camera at a
 * fixed angle and distance from its FollowLook point. Update turns GetDirect's camera-relative
 * direction into stTrans moves and sends one stStop when input ends. Message 90011 plays the
 * NAType it carries. LateUpdate places the camera after movement.
 */
using UnityEngine;

public class PGPlay : NVisibleObject {
    public NUnit  Control ;
    public Camera Follow ;
    public float  DistanceFollow ;
	public Vector3 DirFrom	;
	public Vector3 MoveDir	;

	public PGVD    VD ;

	/// <summary>
	/// Set in Awake, so it holds the most recently awoken PGPlay.
	/// </summary>
	public static PGPlay     Instance ;

	/// <summary>
	/// True after a move was sent, so stStop is sent once when input ends rather than on every idle
	/// frame.
	/// </summary>
	protected bool CallTransed ;

	public Camera View ; 
    public float FocusHigh = 2f;
    public float LookDown = 45;
    public float PanAround = 45;

    protected void Awake() {
		Instance = this ;
		VD = GetComponentInChildren<PGVD>() ;
	}
	
		protected override void Start () {
	    base.Start() ;
	}

	/// <summary>
	/// Registers the message IDs this object handles.
	/// </summary>
	protected override void InterestAdd(ref System.Collections.Generic.List<int> _ListOfID){
		base.InterestAdd(ref _ListOfID) ;

		_ListOfID.Add(90000) ;
		_ListOfID.Add(90001) ;
		_ListOfID.Add(90003) ;
		_ListOfID.Add(90004) ;
		_ListOfID.Add(90011) ;
	}

	protected override bool HandleMessage (int _MessageID, string _Sender, string _Reciver,int _L, int _H, object _Data){
		
		Debug.Log("EGPlay HandleMessage  :"+_MessageID);
		
		// A false from the base handler stops processing and is passed back.
		if(!base.HandleMessage(_MessageID,_Sender,_Reciver,_L,_H,_Data)) return false ;
		
		switch(_MessageID){
		case 90000:
			break ;
		case 90001:
			break ;
		case 90003:
			break ;
		case 90004:
			break ;
		case 90011:
			// _L carries the NAType value posted by PGCtr_SkillButton.
			PlaySkill(_L) ;
			break ;
		}
		
		return true ;
	}

	void PlaySkill(int _param){
		Control.AM.Play((NAType)_param);
	}


	void Update(){

        // 角色控制
		if(Control==null) return ;
        // 获取方向
        MoveDir = GetDirect();

		// 0.03 is the dead zone; GetDirect already returns zero below it.
		if(MoveDir.magnitude > 0.03f){
			Control.AM.Play(NAType.stTrans,MoveDir);
			CallTransed = true ;
		}else if(CallTransed){
			Control.AM.Play(NAType.stStop);
			CallTransed = false ;
		}
	}

	/// <summary>
	/// The touch delta is the starting value, and held keys overwrite x or z with ±1; D wins over A
	/// and S over W because they are checked later. The result is normalized, turned into the view
	/// camera's space and flattened onto the ground plane, so W moves along the camera's facing
	/// direction over the ground even when the camera is tilted.
	/// </summary>
	public Vector3 GetDirect(){
		Vector3 delt = Vector3.zero;
		
		if(VD!=null && VD.HasInput){
			delt = (Vector3)VD.Delta ;
		}
		
		if(Input.GetKey(KeyCode.A)) {
			delt.x = -1 ;
		}
		if(Input.GetKey(KeyCode.D)){
			delt.x = +1 ;
		}
		if(Input.GetKey(KeyCode.W)){
			delt.z = +1 ;
		}
		if(Input.GetKey(KeyCode.S)){
			delt.z = -1 ;
		}

        if (delt.magnitude < 0.03f) return Vector3.zero;

        // 转换视角
        if ( View == null ){
            // Falls back to the main camera when no View is set.
            View = Camera.main ;
        }
        // 转换方向
        if(delt.magnitude <= 0.03f){
            delt = Vector3.zero;
        }
        else{
            // 向量归一化
            delt.Normalize();
            // 向量视角所在方向
            delt = View.transform.TransformDirection(delt);
            // 在水平面投影
            delt =  Vector3.ProjectOnPlane(delt,Vector3.up);
            // 再次归一
            delt.Normalize();
        }
        return delt ;
	}

    void LateUpdate()
    {
        if (Follow != null && Control != null)
        {
            // Example with LookDown 45 and PanAround 45: dir is (0.5, -0.71, 0.5), so with
            // DistanceFollow 10 the camera sits at FollowLook + (-5, 7.07, -5), looking at it.
            Quaternion rotation = Quaternion.Euler(new Vector3(LookDown, PanAround, 0));
            if(LookDown != 45 || PanAround != 45)
                Debug.LogError("LookDown = " + LookDown + ", PanAround = " + PanAround);

            Vector3 dir = rotation * Vector3.forward;
            // pos = target - look*d
            Follow.transform.position = Control.FollowLook.position - dir * DistanceFollow;
            Follow.transform.LookAt(Control.FollowLook);
        }

    }
}
