/*
 * Shows one NPC task dialogue and decides what its buttons do from two numbers: the step the box
 * was opened for (CurUseProcess, set by InitTips) and the game's current process step. When the
 * two match at steps 1 to 3, the game advances a step. At steps 2 and 3, and at step 4 for boxes
 * opened for 2 or 3, the hero's position is queued as a save point and the world scene loads. Each
 * handled case ends in CloseWindow, which runs the owner's callback, posts 11404 and destroys the
 * box.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

public class TPIWIN_MainCity_Tips : TPIWindow 
{
    /// <summary>
    /// 由销毁返回提示性任务类型【委托声明】
    /// </summary>
    public delegate void OnDestoyCallfuc();
    /// <summary>
    /// 当前委托
    /// </summary>
    public OnDestoyCallfuc CallFuc;

    public Text DesCription;
    public Image Icon;
    public Text Name;
    public Text ButtonDiscription;
    public NAudioSprite aduioSprit;
    /// <summary>
    /// 触发类型决定了跳转
    ///触发点
    ///Ind核心
    ///生产点
    ///迷宫
    /// </summary>
    private int CurUseProcess = 0;
    private NUnit CurrenHero;
    protected override void Awake()
    {
        base.Awake();
        // Posts 11403 as soon as the box wakes, and the background window hides its input panel on
        // that ID.
        NFrame.MessagePool.Add(11403, NID, IDALL);
    }
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {

            return true;
        }
        else
            return false;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }
    #region 控件
    /// <summary>
    /// 确认后移动到指定的场景，或者关闭了事
    /// </summary>
    /// <param name="Button"></param>
    public void OnOkButtonClick(NIButton Button)
    {
        CheckProcess();
    }
    #region 背景战场
    public void On5H_001_BtnClick(NIButton Button)
    {
        // Only a box opened for step 2 queues the hero position and loads the world scene; for any
        // other step the button just closes the box.
        switch (CurUseProcess)
        {
            case 2:
                Vector3 Saver = CurrenHero.transform.position;
				TT_GameProcessControl.m_Instance.SavePoint.Enqueue(Saver);
                SELSATIX.U3D.Frame.NFrame.LoadScene(SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro.sc_World);
                break;
        }
        CloseWindow();
    }
    /// <summary>
    /// Behaves the same as On5H_001_BtnClick.
    /// </summary>
    public void On5H_002_BtnClick(NIButton Button)
    {
        switch (CurUseProcess)
        {
            case 2:
                Vector3 Saver = CurrenHero.transform.position;
				TT_GameProcessControl.m_Instance.SavePoint.Enqueue(Saver);
                SELSATIX.U3D.Frame.NFrame.LoadScene(SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro.sc_World);
                break;
        }
        CloseWindow();
    }
    /// <summary>
    /// Behaves the same as On5H_001_BtnClick.
    /// </summary>
    public void On5H_003_BtnClick(NIButton Button)
    {
        switch (CurUseProcess)
        {
            case 2:
                Vector3 Saver = CurrenHero.transform.position;
				TT_GameProcessControl.m_Instance.SavePoint.Enqueue(Saver);
                SELSATIX.U3D.Frame.NFrame.LoadScene(SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro.sc_World);
                break;
        }
        CloseWindow();
    }
    #endregion
    /// <summary>
    /// 当前执行步骤
    /// </summary>
    public void CheckProcess()
    {
        switch (TT_GameProcessControl.m_Instance.CurrentProcess)
        {
            case 0:
                    // CloseWindow checks the step again after this advance and advances once more
                    // only if the step still reads 0.
                    TT_GameProcessControl.m_Instance.GoNextProcess();
                    // Posted to IDALL with sender "dilog"; the background window accepts 11503 but
                    // takes no action on it.
                    NFrame.MessagePool.Add(11503, "dilog", IDALL);
                    CloseWindow();

                break;
            case 1:
                //触发点
              
                if (CurUseProcess == TT_GameProcessControl.m_Instance.CurrentProcess)
                {
                    TT_GameProcessControl.m_Instance.GoNextProcess();
                    NFrame.MessagePool.Add(11503, "dilog", IDALL);
                    CloseWindow();
                }
                else//关闭了事
                {
                    CloseWindow();
                    NFrame.MessagePool.Add(11503, "dilog", IDALL);
                }
                
                break;
            case 2:
                //Ind范围值
               
                if (CurUseProcess == TT_GameProcessControl.m_Instance.CurrentProcess)
                {
                    TT_GameProcessControl.m_Instance.GoNextProcess();
                    // CurrenHero comes from InitTips and must be non-null on this path.
                    Vector3 Saver = CurrenHero.transform.position;
					TT_GameProcessControl.m_Instance.SavePoint.Enqueue(Saver);
                    SELSATIX.U3D.Frame.NFrame.LoadScene(SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro.sc_World);
                    NFrame.MessagePool.Add(11503, "dilog", IDALL);
                    CloseWindow();
                }
                else
                {
                    NFrame.MessagePool.Add(11503, "dilog", IDALL);
                    CloseWindow();
                }
                
                break;
            case 3:
                //生产点
              
                if (CurUseProcess == TT_GameProcessControl.m_Instance.CurrentProcess)
                {
                    TT_GameProcessControl.m_Instance.GoNextProcess();
                    Vector3 Saver = CurrenHero.transform.position;
					TT_GameProcessControl.m_Instance.SavePoint.Enqueue(Saver);
                    SELSATIX.U3D.Frame.NFrame.LoadScene(SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro.sc_World);
                    NFrame.MessagePool.Add(11503, "dilog", IDALL);
                    CloseWindow();
                }
                else {
                    NFrame.MessagePool.Add(11503, "dilog", IDALL);
                    CloseWindow();
                }
                break;
            case 4:
                //战斗点
                switch (CurUseProcess)
                {
                    case 2://Ind范围值
                        Vector3 Saver = CurrenHero.transform.position;
                        TT_GameProcessControl.m_Instance.SavePoint.Enqueue(Saver);
                        SELSATIX.U3D.Frame.NFrame.LoadScene(SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro.sc_World);
                        break;
                    case 3://生产点
                        Vector3 Savers = CurrenHero.transform.position;
                        TT_GameProcessControl.m_Instance.SavePoint.Enqueue(Savers);
                        SELSATIX.U3D.Frame.NFrame.LoadScene(SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro.sc_World);
                        break;
                }
                CloseWindow();
                break;
        }
    }
    /// <summary>
    /// 关闭面板
    /// </summary>
    public void CloseWindow()
    {
        // The callback runs first, so the owner drops its reference before the box is destroyed.
        if (CallFuc != null)
            CallFuc.Invoke();
        // A box closed at step 0, by any path, advances the step here.
        if (TT_GameProcessControl.m_Instance.CurrentProcess == 0)
        {
            TT_GameProcessControl.m_Instance.GoNextProcess();
            NFrame.MessagePool.Add(11503, "dilog", IDALL);
        }
        // 11404 makes the background window show its input panel again, pairing with the 11403
        // posted in Awake.
        NFrame.MessagePool.Add(11404, NID, IDALL);
        Destroy(gameObject);
    }
    #endregion
    /// <summary>
    /// 第一次使用必须调用的事件
    /// </summary>
    /// <param name="_Description"></param>
    /// <param name="_Icon"></param>
    /// <param name="_Name"></param>
    /// <param name="_ButtonDescription"></param>
    public void InitTips(NUnit Hero, int TrigerProcess, string _Description, Sprite _Icon, string _Name, string _ButtonDescription, AudioClip TaskAudio)
    {
        if (DesCription != null)
            DesCription.text = _Description;
        if (Icon != null)
            Icon.sprite = _Icon;
        if (Name != null)
            Name.text = _Name;
        if (ButtonDiscription != null)
            ButtonDiscription.text = _ButtonDescription;
        if (aduioSprit != null)
            aduioSprit.m_Audio = TaskAudio;
        CurUseProcess = TrigerProcess;
        CurrenHero = Hero;
    }
}
