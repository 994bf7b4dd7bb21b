/*
 * Drives one team-skill button. Init binds it to a unit and a skill and hooks the sibling
 * TPI_CloderButton's mask and cannot-use callbacks. While the skill cools down, FixedUpdate copies
 * the cooldown into the mask percent, slides the LightAniPos marker from Bottom toward Top and
 * enlarges the icon. When the skill becomes usable, ScaleReset eases the icon back. FixedUpdate
 * also locks the button once the owner dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SELSATIX.U3D.Frame;
using System;
using UnityEngine.UI;
using SELSATIX.U3D.Utilities;


/// <summary>
/// 战斗守团的控制按钮。由TPIWin_GroupOrder的按钮再次封装
/// </summary>
public class TPI_ButtonTeamSkillColder : MonoBehaviour
{

    public delegate void SetPrecentCallFuc(float Precent);
    public NAType SkillType;
    public NUnit Owner;

    public float TipDelayTime=3f;
    /// <summary>
    /// 获取技能图片，需要传动画UIcloader的Mask（Image）遮罩
    /// </summary>
    public Image SkillIcon;
    public Text SkillNameLable;

    SetPrecentCallFuc setPrecent;
    TPI_CloderButton button;

    /// <summary>
    /// Throttle flag for CannotEvent: it is cleared when a tip is sent and set again by
    /// SendColderToTips after TipDelayTime seconds.
    /// </summary>
    bool isCanSendMessage = true;

    Color brethColor;

    public int Index;

    /// <summary>
    ///进度条的Transform2D
    /// </summary>
    public Transform LightAniPos;
    public Transform Top;
    public Transform Bottom;
    public TPI_AniNodeAutoColse AniNode;
    public TPIWIN_Battle_ReleaseTip releaseTip;
    public RectTransform TPIModle;

    public Vector3 ScaleFrom;
    public Vector3 ScaleTo;

    public float RestTime;
    public AnimationCurve Curve;

    void Awake()
    {
        LightAniPos.position = Bottom.position;
        SkillIcon.rectTransform.localScale = ScaleFrom;
    }

    void Start()
    {

    }




    /// <summary>
    /// 初始化，如果技能可用，则解绑上层的CD回调
    /// </summary>
    /// <param name="_Owner"></param>
    /// <param name="_SkillTpye"></param>
    public virtual void Init(NUnit _Owner,NAType _SkillTpye)
    {

        button = GetComponent<TPI_CloderButton>();
        if (button != null)
        {
            // Without a TPI_CloderButton on this object, setPrecent stays null, which turns off
            // the mask updates and the death lock in FixedUpdate.
            setPrecent = new SetPrecentCallFuc(button.SetMaskPercent);
            button.CannotEevent = new TPI_CloderButton.CannotFuncCallBack(CannotEvent);
        }
        SkillType = _SkillTpye;
        Owner = _Owner;

        if (Owner != null)
        {
            if (Owner.AM.CanUseAction(SkillType)&& setPrecent!=null)
            {
                setPrecent(0f);
            }

            if (SkillIcon != null && Owner.AM.GetActionByType(_SkillTpye).m_ActoinInfo != null)
            {
                SkillIcon.sprite = _Owner.AM.GetActionByType(_SkillTpye).m_ActoinInfo.ActionIcon;
            }

            if (SkillNameLable != null)
            {
                if (Owner.AM.GetActionByType(_SkillTpye).m_ActoinInfo != null)
                {
                    SkillNameLable.text = Owner.AM.GetActionByType(_SkillTpye).m_ActoinInfo.ActionName;
                }
            }
        }
    }
    /// <summary>
    /// Set once per cooldown, so the icon jumps to ScaleTo only on the first cooling frame; it is
    /// cleared when the skill is usable again or the owner dies.
    /// </summary>
    bool colderState;
    bool isCding;//true：不可用；false：可用

    /// <summary>
    /// 是否可以显示进度条的亮光
    /// </summary>
    public bool isCanCount;

    /// <summary>
    /// Once this is set, FixedUpdate skips all its work, so the button keeps its last state.
    /// </summary>
    public bool OwnerDeaded;
    //cd进度
    void FixedUpdate()
    {
        if (Owner != null&&!OwnerDeaded)
        {
            // setPrecent is bound only when button exists, so this null check also guards the
            // button calls below.
            if (Owner.UnitLifeState() == NCLifeState.lsDead&&setPrecent!=null)
            {
                OwnerDeaded = true;
                button.CanEventActiveObjTpye = NIButton.CanEventActiveTpye.OnCallActive;
                button.ColderButtonCannotUse = true;
                setPrecent(0);
                button.OnCannotEventActiveCall();

                colderState = false;
            }
            // The death branch does not return, so the usable and cooling checks still run in the
            // same frame.
            if (Owner.AM.CanUseAction(SkillType))//技能可用
            {
                // isCanCount starts false, so the first usable frame also resets the marker and
                // runs ScaleReset.
                if (!isCanCount)//上一个状态为技能不可用
                {
                    if (setPrecent!=null)
                    {

                        setPrecent(0);
                        LightAniPos.position = Bottom.position;
                        StartCoroutine(ScaleReset());
                        colderState = false;
                    }
                    isCanCount = true;
                }
            }
            else //技能不可用
            {
                float _CD = Owner.AM.GetActionCDPercent(SkillType);
                if (setPrecent != null)
                {
                    setPrecent(_CD);
                }
                if (!colderState)
                {
                    colderState = true;
                    SkillIcon.rectTransform.localScale = ScaleTo;
                }
                // The marker follows the cooldown percent: 0.25 puts LightAniPos a quarter of the
                // way from Bottom to Top.
                LightAniPos.position = Vector3.Lerp(Bottom.position, Top.position, _CD);
                isCanCount = false;
            }
        }
        else
        {
            // A null owner fills the mask to 1 once and then stops further updates through
            // OwnerDeaded; with no setPrecent bound, nothing happens.
            if (!OwnerDeaded&&setPrecent!=null)
            {
                setPrecent(1f);
                OwnerDeaded =true;
                colderState = false;
            }
        }
    }

    public IEnumerator ScaleReset()
    {

        // The scale is ScaleFrom plus dsit times the curve value at the elapsed fraction of
        // RestTime. For example, with ScaleFrom 1, ScaleTo 1.2 and a curve value of 0.5, the scale
        // is 1 - 0.2 × 0.5 = 0.9.
        Vector3 dsit = ScaleFrom - ScaleTo;
        float _initTime = Time.time;

        float _x = (Time.time - _initTime) / RestTime;
        float _y = 0;
        while ((Time.time - _initTime) < RestTime)
        {
            _x = (Time.time - _initTime) / RestTime;

            _y = Curve.Evaluate(_x);
            SkillIcon.rectTransform.localScale = ScaleFrom + dsit * _y;

            yield return 0;
        }

        // This final snap to ScaleFrom also covers a RestTime of zero or less, when the loop never
        // runs.
        SkillIcon.rectTransform.localScale = ScaleFrom;
        yield return 1;
    }


    public virtual void CannotEvent()
    {
        //可以调作警告，如物理攻击未解锁时，不能放技能
        if (isCanSendMessage)
        {
            // Sends the tip with 2 in the low parameter, the skill type in the high one and this
            // button as data. Further presses do nothing until SendColderToTips sets the flag
            // again.
            NFrame.MessagePool.Add((int)MESSAGE.CM_BATTLE_GROUP_SKILL_TIPS, transform.name, "NO_ALL", 2, (int)SkillType, this);
            isCanSendMessage = false;
            CreatCannotEventTips();
            StartCoroutine(SendColderToTips());
        }
    }
    public void CreatCannotEventTips()
    {
        if (TPIModle != null && releaseTip != null)
        {
            TPIWIN_Battle_ReleaseTip obj = (TPIWIN_Battle_ReleaseTip)Instantiate(releaseTip);
            obj.transform.SetParent(TPIModle);

            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.identity;
            obj.Init(Control_Pos.POS_LEFT);
        }
    }
    public void OwnerDeatTips()
    {
        if (TPIModle != null && releaseTip != null)
        {
            TPIWIN_Battle_ReleaseTip obj = (TPIWIN_Battle_ReleaseTip)Instantiate(releaseTip);
            obj.mLeftText.text = "队长已死亡";
            obj.transform.SetParent(TPIModle);

            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.identity;
            obj.Init(Control_Pos.POS_LEFT);
        }
    }
    IEnumerator SendColderToTips()
    {
        if (!isCanSendMessage)
        {
            float StartTime = Time.time;
            while (Time.time - StartTime < TipDelayTime)
            {
                yield return 0;
            }
            isCanSendMessage = true;
        }
        yield return 0;
    }
}
