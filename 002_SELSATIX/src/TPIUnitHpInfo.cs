/*
 * Shows a health bar that follows a screen-space anchor and shrinks and recolours with its owner's
 * health. WorldUIRoot calls SetInfo to bind the owner before SetAnchor, because the first
 * UpdateFunc that SetAnchor runs needs that owner. While __SpriteRunner runs, the bar refreshes
 * each frame for Life seconds. End then clears isUsing so the pool may hand the bar out again.
 */
using UnityEngine;
using System.Collections;

public class TPIUnitHpInfo : UnitInfo
{
    public float ShowTime;
    public UnityEngine.UI.Image HPBar;
    public NUnit Owner;
    protected string OwnerNid;
    public HPColorSetting[] m_ColorSetting;

    private TP_User_InfoAnchor m_AnchorRoot;
    private Vector2 HPBarSize = Vector2.zero;

    public void SetAnchor(TP_User_InfoAnchor _Anchor)
    {
        // Captures the full size only while the stored size is still near zero, so later calls
        // never record a width that has already shrunk.
        if (HPBarSize.sqrMagnitude < 1f)
        {
            HPBarSize = HPBar.rectTransform.sizeDelta;
        }
        m_AnchorRoot = _Anchor;
        UpdateFunc();
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
    }

    public void SetInfo(int _Param, NUnit _Owner, int recycleTpye)
    {
        OwnerNid = _Owner.NID;
        Owner = _Owner;
        recycleInfoTpye = recycleTpye;
        isUsing = true;
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);
        WakeUp();
    }

    public override void End()
    {
        mRunner = null;
        isUsing = false;
    }

    public void ShowHp()
    {
        WakeUp();
    }

    public override void WakeUp(float life)
    {
        base.WakeUp(life);
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);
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
        if (m_AnchorRoot == null || Owner == null)
        {
            return;
        }

        transform.localPosition = m_AnchorRoot.Pos;
        float percent = Owner.Attribute.Percent;
        // A 200x20 bar at percent 0.25 becomes 50x20, and the height is kept.
        HPBar.rectTransform.sizeDelta = new Vector2(HPBarSize.x * percent, HPBarSize.y);
        // The first setting whose threshold exceeds percent wins. With 0.3 and 0.6 in that order,
        // a percent of 0.5 takes the 0.6 colour. If nothing matches, the colour is left as it is.
        foreach (HPColorSetting setting in m_ColorSetting)
        {
            if (setting != null && percent < setting.m_Percent)
            {
                HPBar.color = setting.m_Color;
                break;
            }
        }
    }

    [System.Serializable]
    public class HPColorSetting
    {
        public Color m_Color;
        public float m_Percent;
    }
}
