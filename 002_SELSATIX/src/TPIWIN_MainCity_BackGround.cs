/*
 * Runs the main city background window. It finds the hero by scene object name, waits until the
 * production module is ready and then gathers offline resources. It reacts to framework messages
 * by opening a task tip box, showing or hiding the input panel, or running the offline gather
 * again. The tip box it creates reports its destruction back through OnMessageBoxDestroy, and the
 * side buttons forward to the SidePlaneJobControl panel. checkTarget points the hero's focus at
 * the current task's trigger point for process steps 1 to 3.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;
public class TPIWIN_MainCity_BackGround : TPIWindow 
{
    /// <summary>
    /// 侧边平面的引用
    /// </summary>
    public SidePlaneJobControl sideControlPlane;
    /// <summary>
    /// 任务提示预制
    /// </summary>
    public TPIWIN_MainCity_Tips NPCTipsPrefab;
    /// <summary>
    /// 单机预制
    /// </summary>
    public TPIWIN_SingleBattleSelect NPCTipsPrefab2;
    /// <summary>
    /// 当前使用mesgBox
    /// </summary>
    private TPIWIN_MainCity_Tips CurUseBoxMessage;
    /// <summary>
    /// 欢迎性任务设定
    /// </summary>
    public TP_MainCityNpcTask.TaskData WelcomeData;
    /// <summary>
    /// 当前场景的英雄
    /// </summary>
    public NUnit HeroUnit;
    public NAType HeroPlayType;
    public float DelayShowTime = 9.2f;
    public Text TargetDscT;
    public List<string> TargetDsc;
	public GameObject InputPlane;
    private bool isFindPath;

    protected override void Awake()
    {
        base.Awake();
        // Needs a scene object named CH_P_Fighter that carries an NUnit; Find returns null
        // otherwise and this line throws.
        HeroUnit = GameObject.Find("CH_P_Fighter").GetComponent<NUnit>();
    }
    protected override void Start()
    {
        base.Start();
        StartCoroutine(OfflineGet());
    }
    public IEnumerator OfflineGet()
    {
        // Each wait yields one frame, checking in order that the root instance exists, then its
        // production module, then its DataReady flag; after that the gather runs once.
        while (TPMainCityModural_Root.Instance == null)
        {
            yield return 0;
        }
        while (TPMainCityModural_Root.Instance.m_Production == null)
        {
            yield return 0;
        }
        while (!TPMainCityModural_Root.Instance.m_Production.DataReady)
        {
            yield return 0;
        }
        TPMainCityModural_Root.Instance.m_Production.GatherOffLineRes();
        yield return 0;
    }
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Messages are acted on only when the base window accepts them, and the base's false
        // result is passed on unchanged.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case 11208://去大世界的请求
                    // _L carries the process step for the box; _Data is cast with as, so a payload
                    // that is not a TaskData arrives as null.
                    CreatMessageBox(_L, _Data as TP_MainCityNpcTask.TaskData);
                    break;
                case 1400://返回大地图通知
                    break;
                case 11503://数据读取完成
                    break;
				case 11404://显示输入面板
				 // The active state is changed only when needed, so a repeated message changes
				 // nothing.
				 if(InputPlane != null && InputPlane.activeInHierarchy == false)
                        InputPlane.SetActive(true);
                    break;
				case 11403://关闭输入面板
				 if(InputPlane != null && InputPlane.activeInHierarchy == true)
                        InputPlane.SetActive(false);
                    break;
                case 1004://获得离线数据
                    // Starts another wait-and-gather run, so each 1004 message gathers offline
                    // resources once more.
                    StartCoroutine(OfflineGet());
                    break;
            }
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// Waits DelayShowTime seconds, enables the canvas, and at process step 0 opens the welcome
    /// box.
    /// </summary>
    protected IEnumerator ShowWindow()
    {
        yield return new WaitForSeconds(DelayShowTime);
        if (WinCanvas != null)
            WinCanvas.CanvasEnable = true;
        if (TT_GameProcessControl.m_Instance.CurrentProcess == 0)
        {
            CreatMessageBox(0, WelcomeData);
        }
        Debug.Log("执行开启window操作");
    }
    /// <summary>
    /// 请求弹目前要提示马伊马伊的问题框
    /// </summary>
    /// <param name="CurUseProcess"></param>
    /// <param name="data"></param>
    public void CreatMessageBox(int CurUseProcess, TP_MainCityNpcTask.TaskData data)
    {
        // Past step 3 (for example at step 4), a request for step 2 opens the single battle select
        // window instead of a tip box. Any other request, or any request at step 3 or below,
        // creates a tip box.
        if (TT_GameProcessControl.m_Instance.CurrentProcess > 3)
        {
            if (CurUseProcess == 2)
            {
                var go = (TPIWIN_SingleBattleSelect)Instantiate(NPCTipsPrefab2);
                go.transform.SetParent(transform.parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                go.CurrenHero = HeroUnit;
            }
            else
                CurUseBoxMessage = (TPIWIN_MainCity_Tips)Instantiate(NPCTipsPrefab);
        }
        else
            CurUseBoxMessage = (TPIWIN_MainCity_Tips)Instantiate(NPCTipsPrefab);
        if (CurUseBoxMessage != null)
        {
            CurUseBoxMessage.transform.SetParent(transform.parent);
            CurUseBoxMessage.transform.localPosition = Vector3.zero;
            CurUseBoxMessage.transform.localRotation = Quaternion.identity;
            CurUseBoxMessage.transform.localScale = Vector3.one;
            // Lets the box clear this reference through OnMessageBoxDestroy when it closes.
            CurUseBoxMessage.CallFuc = OnMessageBoxDestroy;
            // data must be non-null here; its fields fill the box's text, icon, speaker name,
            // button label and voice clip.
            CurUseBoxMessage.InitTips(HeroUnit, CurUseProcess, data.TaskDscription, data.Icon, data.WhoName, data.ButtonDscription, data.UseSpeakClip);
        }
    }

    public void OnMessageBoxDestroy()
    {
        CurUseBoxMessage = null;
    }

    /// <summary>
    /// Adds the six message IDs that HandleMessage switches on to the list built by the base class.
    /// </summary>
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(11208);
        _ListOfID.Add(1400);
        _ListOfID.Add(11503);
        _ListOfID.Add(11403);
        _ListOfID.Add(11404);
        _ListOfID.Add(1004);
    }
    #region 控件
    //左端按钮部分
    public void OnTargetButtonClick(NIButton Button)
    {
        // Clicks are ignored while isFindPath is set.
        if (isFindPath)
            return;
        checkTarget();
    }
    //右端按钮部分
    public void OnOpenUBClick(NIButton Button)
    {
        sideControlPlane.DoJob();
    }
    public void OnUnionButtonClick(NIButton Button)
    {
        // Each side button spawns a tip image over itself through the panel's CreatTip.
        sideControlPlane.CreatTip(Button.mUIControl);
    }
    public void OnPackageButtonClick(NIButton Button)
    {
        sideControlPlane.CreatTip(Button.mUIControl);
    }
    public void OnEquipeButtonClick(NIButton Button)
    {
        sideControlPlane.CreatTip(Button.mUIControl);
    }
    public void OnHeroButtonClick(NIButton Button)
    {
        sideControlPlane.CreatTip(Button.mUIControl);
    }
    public void ChangeButtonDescription()
    {
    }
    #endregion
    public void checkTarget()
    {
        // Step 0 does nothing, and steps 1 to 3 use task indices 0 to 2; for example, step 2
        // targets Tasks[1]. Only step 1 checks the focus controller and the process control for
        // null first.
        switch (TT_GameProcessControl.m_Instance.CurrentProcess)
        {
            case 0:
                break;
            case 1:
                {
                    if (HeroUnit.m_FocusControlor != null && TP_MainCityGameProcessControl.m_instance != null)
                    {
                        HeroUnit.m_FocusControlor.Target = TP_MainCityGameProcessControl.m_instance.Tasks[0].TaskTriggerPoint.gameObject;
                        // Plays HeroPlayType through AM once the target is set.
                        HeroUnit.AM.Play(HeroPlayType);
                    }
                }
                break;
            case 2:
                {
                    HeroUnit.m_FocusControlor.Target = TP_MainCityGameProcessControl.m_instance.Tasks[1].TaskTriggerPoint.gameObject;
                    HeroUnit.AM.Play(HeroPlayType);
                }
                break;
            case 3:
                {
                    HeroUnit.m_FocusControlor.Target = TP_MainCityGameProcessControl.m_instance.Tasks[2].TaskTriggerPoint.gameObject;
                    HeroUnit.AM.Play(HeroPlayType);
                }
                break;
        }
        
    }
    /// <summary>
    /// 输入面板的回调函数
    /// </summary>
    public void PlaneInputCallBack()
    {  
        // Calls CheckInput only when both the player input instance and its pointer input exist.
        if(SELSATIX.U3D.Frame.NFPlayerInput.m_Instance != null && SELSATIX.U3D.Frame.NFPlayerInput.m_Instance.m_PointerInput != null)
            SELSATIX.U3D.Frame.NFPlayerInput.m_Instance.m_PointerInput.CheckInput();
    }
}
