/*
 * Pooled floating text that follows an anchor token. WorldUIRoot calls SetAnchor and then SetInfo.
 * __SpriteRunner then tracks the token each frame for Life seconds, and End clears isUsing so the
 * pool can reuse the popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UnitInfo : NFXSprite
{
    public UnityEngine.UI.Text m_InfoText;
    private int InfoParam;

    public int recycleInfoTpye;
    public bool isUsing = false;
    public Animator anmtor;

    public void Start()
    {
        if (anmtor == null)
        {
            anmtor = GetComponentInChildren<Animator>();
        }

        // A token assigned in the inspector starts the runner without going through SetInfo.
        if (m_Anchor != null)
        {
            WakeUp();
        }
    }

    [SerializeField]
    protected TP_User_InfoAnchorToken m_Anchor;
    public void SetAnchor(TP_User_InfoAnchorToken _Anchor)
    {
        m_Anchor = _Anchor;
        UpdateFunc();
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
    }

    public void SetInfo(string _Info, int _Param, int _InfoTpye)
    {
        this.InfoParam = _Param;
        this.recycleInfoTpye = _InfoTpye;
        this.isUsing = true;
        if(this.anmtor != null)
        {
            if(!this.anmtor.enabled)
                this.anmtor.enabled = true;
            // Restarts the hurt animation each time, first re-enabling the animator if it was
            // switched off.
            this.anmtor.Play("DamageInfo_hurt");
        }
        if (m_InfoText != null)
        {
            string s = string.Empty;
            float f;
            if (float.TryParse(_Info, out f))
            {
                // Numbers below zero show in white and all others in green, and only the magnitude
                // is shown. If rounding gives -38, the text is 38, and a magnitude under 1, such
                // as 0, shows as 1. Text that does not parse is shown as given, in white.
                m_InfoText.color = f < 0 ? Color.white : Color.green;
                int i = MathUtil.Round(f);
                s = (Mathf.Abs(i) < 1 ? 1 : Mathf.Abs(i)).ToString();
            }
            else
            {
                m_InfoText.color = Color.white;
                s = _Info;
            }

            m_InfoText.text = s;
        }

        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);
        // Set again because activating the object just above can run OnEnable, which clears
        // isUsing.
        this.isUsing = true;
        WakeUp();
    }

    public override void End()
    {
        mRunner = null;
        isUsing = false;
    }

    public void OnEnable()
    {
        isUsing = false;
    }

    protected override IEnumerator __SpriteRunner()
    {
        float StartTime = Time.time;
        float LivingTime = 0;
        mPercent = 0;

        yield return null;

        while (LivingTime < Life)
        {
            UpdateFunc();

            mPercent = LivingTime / Life;
            yield return 0;

            LivingTime = Time.time - StartTime;
        }

        mPercent = 1;

        End();
    }


    private void UpdateFunc()
    {
        if (m_Anchor == null)
        {
            return;
        }

        transform.localPosition = m_Anchor.Pos;
    }
}
