/*
 * Test component that reads the horizontal and vertical input axes each frame. It maps a strong
 * enough input to a move direction relative to the camera and m_Current's up axis.
 */
using UnityEngine;

public class NTest_CharactorMoveTest : MonoBehaviour {
    public Transform m_CamTrans;
    public Transform m_Current;
    public NActionManager m_AM;
    public float m_Speed = 5.0f;

    private Vector3 mInputDir;
    private Vector3 mMoveDir;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        mInputDir.x = Input.GetAxis("Horizontal");
        mInputDir.y = Input.GetAxis("Vertical");

        // A squared length above 0.5 needs one axis past about 0.71, or both past 0.5.
        if( mInputDir.sqrMagnitude > 0.5f )
        {
            mMoveDir = TransformInputDirection( mInputDir );
        }
        else
        {
            mMoveDir = Vector3.zero;
        }
	}

    public Vector3 TransformInputDirection( Vector3 _Dir )
    {
        Vector3 calcDir = _Dir;
        if( m_CamTrans != null && m_Current != null )
        {
            calcDir = m_CamTrans.rotation * calcDir;
            Quaternion CRot = Quaternion.FromToRotation( -m_CamTrans.forward, m_Current.up );
            calcDir = CRot * calcDir;
        }
        return calcDir;
    }
}
