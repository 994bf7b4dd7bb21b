/*
 * Base window with two-phase show and close. Show calls OnShow to get a delay, fires mOnShow at
 * once, then after the delay DoShow starts ShowJob, sets Visible and Available, and runs the
 * after-show hook and event. Close waits the longer of OnClose's result and CloseJob.Duration,
 * starts CloseJob at once and fires mOnClose. DoClose then clears Available, runs the after-close
 * hook and event, and destroys the object for cmDestroy. Alpha, visibility, input and depth go to
 * a child NIWinCanvas when there is one and otherwise to NIControl. PopOrder is the depth that
 * NI.Pop assigns.
 */
using System.Collections.Generic;
using UnityEngine;


[AddComponentMenu("NFrame/NI/Window")]
public class NIWindow : NIControl
{
    public NILabel LB_Caption   ;//标题
    //显示模式
    public NIShowModel ShowModel;
    public NICloseModel CloseModel;
    /// <summary>
    /// Found in Awake with GetComponentInChildren, which also checks this object. It is null when
    /// there is no canvas, and then the base behaviour is used.
    /// </summary>
    protected NIWinCanvas WinCanvas;

    /// <summary>
    /// Awake makes this window its Owner.
    /// </summary>
    public NIWindowJob ShowJob;
    public NIWindowJob CloseJob;

    #region 窗口事件相关
    /// <summary>
    /// do 显示事件
    /// </summary>
    protected event EventForNI mOnShow;
    /// <summary>
    /// do 显示后置事件
    /// </summary>
    protected event EventForNI mAfterShow;

    /// <summary>
    /// do 关闭事件
    /// </summary>
    protected event EventForNI mOnClose;
    /// <summary>
    /// do 关闭后置事件
    /// </summary>
    protected event EventForNI mAfterClose;
    #endregion;

    /// <summary>
    /// 窗口标题
    /// </summary>
    public string Caption  { 
                                    get{
                                        if(LB_Caption!= null){
                                            return LB_Caption.NText;
                                        }
                                        return string.Empty;
                                        }

                                    set{
                                        if(LB_Caption != null){
                                            LB_Caption.NText = value;
                                        }
                                } 
                            }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                // These messages are acted on only when the base class accepts them.
                case NIMessage.IM_WindowShow: { Show(); } break;
                case NIMessage.IM_WindowClose: {Close();} break;

            }
            return true;
        }
        return false;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(NIMessage.IM_WindowShow);
        _ListOfID.Add(NIMessage.IM_WindowClose);
    }
    #region 窗口显示相关
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        WinCanvas = transform.GetComponentInChildren<NIWinCanvas>();
        if (ShowJob != null)
        {
            ShowJob.Owner = this;
        }
        if (CloseJob != null)
        {
            CloseJob.Owner = this;
        }
    }

    /// <summary>
    /// 窗口显示状态
    /// </summary>
    public bool IsWindowShow
    {
        // The same pair of conditions NI.GetTopest uses.
        get { return Visible && Available; }
    }

    protected override float GetAlpha()
    {
        if (WinCanvas != null)
        {
            return WinCanvas.Alpha;
        }
        return base.GetAlpha();
    }

    /// <summary>
    /// Sets the canvas group alpha and then the base alpha, so both stay in step.
    /// </summary>
    protected override void SetAlpha(float _a)
    {
        if (WinCanvas != null)
        {
            WinCanvas.Alpha = _a;
        }
        base.SetAlpha(_a);
    }

    public float CavansAlpha
    {
        get { return GetAlpha(); }
        set { SetAlpha(value);}
    }


    /// <summary>
    /// With a canvas, this reports the Canvas enabled state, which is separate from Visible.
    /// </summary>
    protected bool GetCanVisible()
    {
        if (WinCanvas != null)
        {
            return WinCanvas.CanvasEnable;
        }
        return Visible;
    }

    /// <summary>
    /// With a canvas, only the Canvas component is switched and Visible is left unchanged.
    /// </summary>
    protected void SetCanVisible(bool _can)
    {
        if (WinCanvas != null)
        {
            WinCanvas.CanvasEnable = _can;
        }
        else
        {
            SetVisible(_can);
        }
    }

    protected bool GetCan()
    {
        if (WinCanvas != null)
        {
            return WinCanvas.gameObject.activeSelf;
        }

        return Available;
    }

    /// <summary>
    /// With a canvas, the whole canvas GameObject is switched active or inactive. Otherwise
    /// Available is set.
    /// </summary>
    protected void SetCan(bool _can)
    {
        if (WinCanvas != null)
        {
            WinCanvas.gameObject.SetActive(_can);
        }
        else
        {
            Available = _can;
        }
    }
    protected override bool GetCanEnvent()
    {
        if (WinCanvas != null)
        {
            return WinCanvas.CanvasRayCast;
        }
        return base.GetCanEnvent();
    }
    protected override void SetCanEnvent(bool _can)
    {
        if (WinCanvas != null)
        {
           WinCanvas.CanvasRayCast = _can;
        }
        else
        {
            base.SetCanEnvent(_can);
        }
    }

    /// <summary>
    /// 窗口深度
    /// </summary>
    public int PopOrder
    { 
        get 
        { 
            if(WinCanvas != null)
            {
                // Integer division undoes the ×10. Setting 3 stores 30 and reads 3, and a
                // sortingOrder of 35 set elsewhere would also read 3. Without a canvas this reads
                // 0 even after a set.
                return WinCanvas.CanvasSort/10;
            }
            return 0;
        } 
        set { SetPopOrder(value); }
    }

    protected virtual void SetPopOrder(int _v)
    {
        if (WinCanvas != null)
        {
            // The ×10 leaves nine unused sort values between consecutive orders.
            WinCanvas.CanvasSort = _v *10;
        }
        // Places the window at local depth -_v in front of the manager, so repeated calls give the same position.
        Vector3 _pos = transform.localPosition;
        transform.localPosition = new Vector3(_pos.x, _pos.y, -1 * _v);
    }


    /// <summary>
    /// 窗口显示前置事件
    /// </summary>
    /// <param name="_OnShow"></param>
    public void SetOnShow(EventForNI _OnShow)
    {
        // Handlers add up with +=. The same delegate added twice runs twice, and nothing here
        // removes one.
        mOnShow += _OnShow;
    }
    /// <summary>
    /// 窗口显示后置事件
    /// </summary>
    /// <param name="_AfterShow"></param>
    public void SetAfterShow(EventForNI _AfterShow)
    {
        mAfterShow += _AfterShow;
    }

    /// <summary>
    /// 窗口显示
    /// </summary>
    public void Show()
    {
        // OnShow's return value is the delay in seconds before DoShow. mOnShow fires right away,
        // before the window becomes visible.
        float _ready = OnShow();

        if (mOnShow != null)
        {
            mOnShow(this);
        }

        // Invoke by method name. Calling Show twice within the delay schedules DoShow twice.
        Invoke("DoShow", _ready);
    }

    public void Show(NIShowModel _model)
    {
        // Set before showing because NI reads ShowModel when popping this window.
        ShowModel = _model;
        Show();
    }

    /// <summary>
    /// do 显示
    /// <para>返回值：显示时间</para>
    /// </summary>
    /// <returns></returns>
    virtual protected float OnShow() { return 0.0f; }

    /// <summary>
    /// do 显示后置事件
    /// <para>返回值：显示后时间，防止关闭</para>
    /// </summary>
    /// <returns></returns>
    virtual protected float AfterShow() { return 0.0f; }
    /// <summary>
    /// ShowJob starts only after the OnShow delay, while CloseJob starts at once in Close. The
    /// value returned by AfterShow is not used.
    /// </summary>
    protected void DoShow()
    {
        //显示时播放的动画
        if (ShowJob != null)
        {
            ShowJob.Begin();
        }

        Visible = true;
        Available = true;
        AfterShow();
        if (mAfterShow != null)
        {
            mAfterShow(this);
        }


    }
    #endregion
    #region 窗口关闭相关
    /// <summary>
    /// 窗口关闭前置事件
    /// </summary>
    /// <param name="_OnClose"></param>
    public void SetOnClose(EventForNI _OnClose)
    {
        mOnClose += _OnClose;
    }
    /// <summary>
    /// 窗口关闭后置事件
    /// </summary>
    /// <param name="_AfterClose"></param>
    public void SetAfterClose(EventForNI _AfterClose)
    {
        mAfterClose += _AfterClose;
    }

    /// <summary>
    /// 窗口关闭
    /// </summary>
    public void Close()
    {
        float time  = OnClose();
        if(CloseJob!= null)
        {
            // Example: OnClose returns 0.2 and CloseJob.Duration is 0.5, so DoClose runs after 0.5
            // seconds and the whole close animation can play.
            time = Mathf.Max(time, CloseJob.Duration); 
        }

        if (CloseJob != null)
        {
            // Started before the delay, so the animation plays while DoClose is pending.
            CloseJob.Begin();
        }

        if (mOnClose != null)
        {
            mOnClose(this);
        }
        Invoke("DoClose",time);
    }
    public void Close(NICloseModel _model)
    {
        CloseModel = _model;
        Close();
    }

    /// <summary>
    /// do 关闭事件
    /// <para>返回值：关闭后的动画时间</para>
    /// </summary>
    virtual protected float OnClose() { return 0.0f;}
    /// <summary>
    /// do 关闭后置事件
    /// <para>返回值：延时删除</para>
    /// </summary>
    virtual protected float AfterClose() { return 0.0f; }
    protected void DoClose()
    {
        // Only Available is cleared, and Visible keeps its value. AfterClose's return value is not
        // used.
        Available = false;

        AfterClose();
        if (mAfterClose != null)
        {
            mAfterClose(this);
        }

        // The object is destroyed only for cmDestroy. Other close models keep it for reuse.
        if (CloseModel == NICloseModel.cmDestroy)
        {
            Destroy(gameObject);
        }

    }
    #endregion
    #region 窗口销毁时调用
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    #endregion

    /// <summary>
    /// 搜索节点
    /// </summary>
    /// <param name="objName"></param>
    /// <param name="fromParent"></param>
    /// <returns></returns>
    protected GameObject FindChild(string objName, GameObject fromParent = null)
    {
        // With no parent given, the search starts at this window's own GameObject. It returns null
        // when nothing matches.
        GameObject o = fromParent;
        if (o == null)
            o = gameObject;
        Transform t = FindChild(o.transform, objName);
        if (t != null)
        {
            return t.gameObject;
        }
        return null;
    }
    /// <summary>
    /// 搜索节点
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="objName"></param>
    /// <returns></returns>
    protected Transform FindChild(Transform parent, string objName)
    {
        // Depth-first search in pre-order: the start node is checked first, then each child
        // subtree in order. The first name match wins, so with duplicate names the one earlier in
        // the hierarchy is returned.
        if (parent.name.Equals(objName))
        {
            return parent;
        }
        foreach (Transform item in parent)
        {
            Transform op = FindChild(item, objName);
            if (null != op)
            {
                return op;
            }
        }
        return null;
    }
}
