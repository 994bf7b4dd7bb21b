/*
 * A button with a cooldown overlay. Message 11003 carries a fill fraction: above zero it shows the
 * filled child images, hides the auto-activated nodes and blocks clicks, and at zero or below it
 * hides the images and shows the nodes again. Clicks during cooldown, or while
 * ColderButtonCannotUse is set, invoke CannotEevent and play m_DisableClip instead of the normal
 * click.
 */
using System;
using SELSATIX.U3D.Frame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    public class TPI_CloderButton : NIButton
    {
        public delegate void CannotFuncCallBack();
        /// <summary>
        /// 可冷却作用的面板
        /// 只绑定各图集中含有【UIICON_】开头的面板
        /// </summary>
        [SerializeField]
        Image[] ButtonsMask;
        /// <summary>
        /// Last fraction passed to SetMaskPercent; above zero means cooling down, and both the
        /// click and ResumeCanEvent check it.
        /// </summary>
        float cloderPrecent;
        /// <summary>
        /// Invoked on each refused click, if set.
        /// </summary>
        public CannotFuncCallBack CannotEevent;
        /// <summary>
        /// 在cd状态下不可使用
        /// </summary>
        public bool ColderButtonCannotUse;
        /// <summary>
        /// Played through NFrame on each refused click.
        /// </summary>
        public AudioClip m_DisableClip;
        /// <summary>
        /// 是否反转
        /// </summary>
        public bool isReverse=false;
        protected override void Awake()
        {
            base.Awake();
            // With nothing assigned, Awake collects every child Image of type Filled, inactive
            // ones included, and hides the active ones so the overlay starts off.
            if (ButtonsMask == null || ButtonsMask.Length < 1)
            {
                ButtonsMask = this.transform.GetComponentsInChildren<Image>(true);
                List<Image> newImageList = new List<Image>();
                foreach (var _image in ButtonsMask)
                {
                    if (_image.type == Image.Type.Filled)
                    {
                        newImageList.Add(_image);
                    }
                }
                ButtonsMask = newImageList.ToArray();
                foreach (var _image in ButtonsMask)
                {
                    if (_image.gameObject.activeInHierarchy)
                    {
                        _image.gameObject.SetActive(false);
                    }
                }
            }
        }
        /// <summary>
        /// Shows or hides the overlay by the cooldown fraction, sets the fill and records the
        /// fraction; nothing happens while ButtonsMask is null.
        /// </summary>
        public void SetMaskPercent(float _Precent)
        {
            if (ButtonsMask != null)
            {
                // Any positive fraction counts as cooling down, so even 0.001 keeps the button
                // blocked.
                if (_Precent > 0)
                {
                    //第一次冷却，激活看板
                    foreach (var _image in ButtonsMask)
                    {
                        if (!_image.gameObject.activeInHierarchy)
                        {
                            _image.gameObject.SetActive(true);
                        }
                    }
                    // Only in AutoActive mode are the base button's Nodes hidden during cooldown
                    // and shown again afterwards.
                    if (CanEventActiveObjTpye == CanEventActiveTpye.AutoActive)
                    {
                        foreach (NIActiveNode node in Nodes)
                        {
                            if (node != null)
                            {
                                if (node.gameObject.activeInHierarchy)
                                {
                                    node.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                    CanEnvent = false;//设置为无法点击
                }
                else
                {
                    //最后一次冷却时间，冷却完毕，关闭掉
                    foreach (var _image in ButtonsMask)
                    {
                        if (_image.gameObject.activeInHierarchy)
                        {
                            _image.gameObject.SetActive(false);
                        }
                    }
                    if (CanEventActiveObjTpye == CanEventActiveTpye.AutoActive)
                    {
                        foreach (NIActiveNode node in Nodes)
                        {
                            if (node != null)
                            {
                                if (!node.gameObject.activeInHierarchy)
                                {
                                    node.gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                    ResumeCanEvent();//冷却过程中依举消失该Icon也不可以被点击    
                }
                // Fill is set only on masks that are active now; with isReverse, a fraction of
                // 0.25 fills 0.75 instead of 0.25. After a zero fraction the masks are hidden, so
                // no fill is set.
                if (isReverse)
                {
                    foreach (var _image in ButtonsMask)
                    {
                        if (_image.gameObject.activeInHierarchy)
                        {
                            _image.fillAmount = 1 - _Precent;
                        }
                    }
                }
                else
                {
                    foreach (var _image in ButtonsMask)
                    {
                        if (_image.gameObject.activeInHierarchy)
                        {
                            _image.fillAmount = _Precent;
                        }
                    }
                }
             
                //记录
                cloderPrecent = _Precent;
            }
        }

        /// <summary>
        /// Refuses the click while ColderButtonCannotUse is set or a cooldown is recorded, running
        /// CannotEevent and the disable sound; otherwise it re-enables events and passes the click
        /// to the base button. The ColderButtonCannotUse path leaves CanEnvent as it was.
        /// </summary>
        public override void UIControlOnClick()
        {
            if (ColderButtonCannotUse)
            {
                if (CannotEevent != null)
                {
                    CannotEevent();
                }
                NFrame.Play2DAudio(m_DisableClip);
                return;
            }
            // TPI_CloderAniButton reads CanEnvent after calling this, so the flag set here decides
            // whether its animations play.
            if (cloderPrecent > 0)
            {
                this.CanEnvent = false;
                if (CannotEevent != null)
                {
                    CannotEevent();
                }
                NFrame.Play2DAudio(m_DisableClip);
            }
            else
            {
                this.CanEnvent = true;
                base.UIControlOnClick();
            }
        }
        public override void ResumeCanEvent()
        {
            //如果还非正常状态下就不让在冷却状态下的面板被点击
            if (cloderPrecent > 0) return;
            base.ResumeCanEvent();
        }

        #region 实现的组件
        /// <summary>
        /// Adds message 11003, the cooldown fraction, to the base IDs.
        /// </summary>
        protected override void InterestAdd(ref List<int> _ListOfID)
        {
            base.InterestAdd(ref _ListOfID);
            _ListOfID.Add(11003);
        }
        protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
        {
            if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
            {
                switch (_MessageID)
                {
                    case 11003:
                        // _Data must be a boxed float; any other type throws on the cast.
                        float _CPrecet = (float)_Data;
                        SetMaskPercent(_CPrecet);
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }
        #endregion
    }
