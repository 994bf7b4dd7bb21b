/*
 * A short-lived tip popup: Init shows the left or right node according to the position, and the
 * object removes itself three seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPIWIN_Battle_ReleaseTip : MonoBehaviour
{
    private Control_Pos mControlPos;

    public Text mLeftText;
    public Text mRightText;
    public RectTransform LeftT;
    public RectTransform RightT;

    void Start()
    {
        // Invoke finds DestroyObj by its name as a string, so renaming that method would stop the
        // timed removal.
        Invoke("DestroyObj", 3.0f);
    }

    public void Init(Control_Pos cp)
    {
        if (cp == Control_Pos.POS_LEFT)
        {
            LeftT.gameObject.SetActive(true);
        }
        else if (cp == Control_Pos.POS_RIGHT)
        {
            RightT.gameObject.SetActive(true);
        }
    }

    private void DestroyObj()
    {
        if (transform != null)
        {
            Destroy(gameObject);
        }
    }
}
