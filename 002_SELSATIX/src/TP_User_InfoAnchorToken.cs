/*
 * Records its own screen position relative to the screen centre on each LateUpdate, for UnitInfo
 * popups to follow. Pos stays zero until a main camera exists.
 */
using UnityEngine;

public class TP_User_InfoAnchorToken : MonoBehaviour {
    private Vector3 m_ScreenPos;
    private Transform m_Trans;

    private void Start()
    {
        m_Trans = transform;
    }

    public void LateUpdate()
    {
        if (Camera.main == null)
        {
            return;
        }

        m_ScreenPos = Camera.main.WorldToScreenPoint(m_Trans.position) - new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
    }

    public Vector3 Pos
    {
        get { return m_ScreenPos; }
    }
}
