/*
 * Persistent bootstrap singleton. Awake records the instance, keeps it across scene loads, reads
 * the text config and starts Game Center sign-in if it is needed. Start runs _Init, which resolves
 * each manager field one by one over several frames. An object already active in the hierarchy is
 * used directly, otherwise a copy is instantiated; either way it is reparented under this object
 * and exposed through a static property. The order is: saving manager, message pool, scene, audio,
 * input, atlas, resource manager (whose Init is stepped through), tips, network, account (waited
 * on until ready), SDK, then global nodes. IsDone turns true one second after all of that. The
 * static helpers forward to the managers and do nothing when a manager is absent.
 */
using UnityEngine;
using System.Collections;
namespace SELSATIX.U3D.Frame
{
//全局框架主类
//1.单一实例
//2.主要实现：
//    1.实现大部分系统的管理。
//    2.如渲染管理器等等（主要负责全局任务）
//    3.负责场景管理（场景的转跳，初始化工作）
//    4.管理全局对象存储，以供系统查询
[AddComponentMenu("NFrame/Frame")]
public class NFrame : MonoBehaviour 
{
    /// <summary>
    /// 实例
    /// </summary>
    public static NFrame m_Instance = null;
    #region 系统配置
    /// <summary>
    /// When this is false, _Init never looks up the NFDebug child, so the Log helpers do nothing.
    /// </summary>
    [Header("启动时，警报启动情况")]
    public bool m_Debug = false;

    /// <summary>
    /// Each manager field may hold a prefab or an active scene object; _Init decides which by
    /// checking activeInHierarchy.
    /// </summary>
    [Header("全局消息池"),Tooltip("请放一个全局saver")]
    public NFMessagePool m_MessagePool = null;
    [Header("场景管理器"), Tooltip("请放一个全局saver")]
    public NFSceneManager m_SceneManager = null;
    [Header("音频管理器"), Tooltip("请放一个全局saver")]
    public NFAudioManager m_AudioManager = null;
    [Header("输入系统"), Tooltip("请放一个全局saver")]
    public NFPlayerInput m_PlayerInput = null;
    [Header("全局纹理集"), Tooltip("请放一个全局saver")]
    public NAtlasManager m_AtlasData = null;
    [Header("存储管理"), Tooltip("请放一个全局saver")]
    public NSavingManager m_SavingManager = null;
    [Header("全局账号"), Tooltip("请放一个全局saver")]
    public NAccount m_Account = null;
    [Header("命令管理器"), Tooltip("请放一个全局saver")]
    public NResourceManager m_resMangager = null;

    public NewTipSystemSaver m_NewTipSystme = null;

    public NNNetWork m_NNNetWork = null;

    [Header("SDK连接"),Tooltip("请放一个全局saver SDK")]
    public SharedSDKConnect SDKConnect = null;
    #endregion
        
    /// <summary>
    /// 用于Debug的警报器，在开发环境下开启比较有用
    /// </summary>
    private static NFDebug __Debug = null;
    /// <summary>
    /// Inside this class, the name Debug refers to this property rather than UnityEngine.Debug, so
    /// Debug.Log below calls NFDebug.Log.
    /// </summary>
    public static NFDebug Debug { get { return __Debug; } }

    /// <summary>
    /// These static fields stay null until _Init reaches their step, so callers that read them
    /// earlier get null.
    /// </summary>
    private static NFMessagePool __MessagePool = null;
    public static NFMessagePool MessagePool { get { return __MessagePool; } }

    private static NFSceneManager __SceneManager = null;
    public static NFSceneManager SceneManager { get { return __SceneManager; } }

    private static NFAudioManager __AudioManager = null;
    public static NFAudioManager AudioManager { get { return __AudioManager; } }

    private static NFPlayerInput __PlayerInput = null;
    public static NFPlayerInput PlayerInput { get { return __PlayerInput; } }

    private static NAtlasManager __AtlasData = null;
    public static NAtlasManager AtlasData { get { return __AtlasData; } }

    private static NSavingManager __SavingManager = null;
    public static NSavingManager SavingManager { get { return __SavingManager; } }

    private static NAccount __Account = null;
    public static NAccount Account { get { return __Account; } }

    private static GameObject __TipWin = null;
    public static GameObject TipWindow { get { return __TipWin; } }

    private static NResourceManager __ResourceManager = null;
    public static NResourceManager ResourceManager { get { return __ResourceManager; } }

    /// <summary>
    /// Created in Awake rather than _Init, so the config is available from the first frame.
    /// </summary>
    private static TPGameTextConfig __GTConfig;
    public static TPGameTextConfig GTConfig { get { return __GTConfig; } }

    private static NewTipSystemSaver __NewTipSystem = null;
    public static NewTipSystemSaver NewTipSystem { get { return __NewTipSystem; } }

    private static NNNetWork __NetWork = null;
    public static NNNetWork NetWork { get { return __NetWork; } }

    private static SharedSDKConnect __SharedSDK = null;
    public static SharedSDKConnect SharedSdk { get { return __SharedSDK; } }

    #region 全局节点维护
    /// <summary>
    /// Copies are made last in _Init, in array order, 0.2 seconds apart.
    /// </summary>
    [Header("全局节点-优先级最高")]
    public GameObject[] m_GlobalNodes = null;

    /// <summary>
    /// Forces a full garbage collection every time seconds, for as long as the coroutine runs.
    /// </summary>
    public IEnumerator GCC(float time)
    {
        while (true)
        {
            yield return new WaitForSeconds(time);
            System.GC.Collect();
        }
    }
    #endregion
    #region 系统默认对象声明
    void Awake()
    {
        // If a second NFrame wakes up, it overwrites m_Instance, and both objects survive scene
        // loads.
        m_Instance = this;
        DontDestroyOnLoad(gameObject);

        #region Local Data
        // The null check keeps one config object across instances, but Read runs on every Awake.
        if (__GTConfig == null)
        {
            __GTConfig = new TPGameTextConfig();
        }
        GTConfig.Read();
        #endregion

        if (!GameCenterManager.GetInstance().GetLocalUserAuthentState)
        {
            GameCenterManager.GetInstance().Start();
        }
    }

    void Start ()
    {
        StartCoroutine(_Init());
    }
   

    /// <summary>
    /// Set to jsDoing when _Init starts and to jsDone at its end; IsDone reads it.
    /// </summary>
    static NLDoingState m_State;

    public static bool FirstInGame = false;

    IEnumerator _Init()
    {
        m_State = NLDoingState.jsDoing;

        // Each yield of null moves the next step to a later frame, spreading the setup work out.
        yield return null;

        #region Debug Initial
        if (m_Debug) 
        {
            __Debug = transform.GetComponentInChildren<NFDebug>();
        }
        #endregion

        yield return null;
                
        #region Saving Manager(必须优先于账号/数据管理器/UI)
        if (m_SavingManager != null)
        { 
            // A prefab asset is not in the hierarchy, so it falls to the Instantiate branch; a
            // scene object that is inactive is copied the same way.
            if (m_SavingManager.gameObject.activeInHierarchy)//用于测试的Saver业已存在
            {
                __SavingManager = m_SavingManager;
            }else
            {
                __SavingManager = Instantiate(m_SavingManager) as NSavingManager;
            }

            if (SavingManager != null)
            {
                SavingManager.transform.SetParent(transform);
            }
        }
        #endregion

        yield return null;
        // On the first run the default "0" sets FirstInGame true and stores "100". On later runs
        // the stored value is written back unchanged. A non-numeric stored value makes int.Parse
        // throw, which ends _Init before jsDone.
        int FirstTime = int.Parse(PlayerPrefs.GetString( "FirstTime", "0"));
        if (FirstTime > 0)
        {
            FirstInGame = false;
            NSavingManager.SaveString("FirstTime", FirstTime.ToString());
        }
        else
        {
            FirstInGame = true;
            int tmpInt = 100;
            NSavingManager.SaveString("FirstTime", tmpInt.ToString());
        }
        #region Message Pool
        if (m_MessagePool != null)
        {
            if (m_MessagePool.gameObject.activeInHierarchy)//用于测试的Saver业已存在
            {
                __MessagePool = m_MessagePool;
            }
            else
            {
                __MessagePool = Instantiate(m_MessagePool) as NFMessagePool;
            }

            if (MessagePool != null)
            {
                MessagePool.transform.SetParent(transform);
            }
        }
        #endregion

        yield return null;
        #region System Manager
        if (m_SceneManager != null)
        {
            if (m_SceneManager.gameObject.activeInHierarchy)//用于测试的Saver业已存在
            {
                __SceneManager = m_SceneManager;
            }else
            {
                __SceneManager = Instantiate(m_SceneManager) as NFSceneManager;
            }

            if (SceneManager != null)
            {
                SceneManager.transform.SetParent(transform);
            }
        }
        #endregion

        yield return null;
        #region Audio Manager
        if (m_AudioManager != null)
        {
            if (m_AudioManager.gameObject.activeInHierarchy)//用于测试的Saver业已存在
            {
                __AudioManager = m_AudioManager;
            }else
            {
                __AudioManager = Instantiate(m_AudioManager) as NFAudioManager;
            }

            if (AudioManager != null)
            {
                AudioManager.transform.SetParent(transform);
            }
        }
        #endregion

        yield return null;
        #region Player Input
        if (m_PlayerInput != null)
        {
            if (m_PlayerInput.gameObject.activeInHierarchy)//用于测试的Saver业已存在
            {
                __PlayerInput = m_PlayerInput;
            }
            else
            {
                __PlayerInput = Instantiate(m_PlayerInput) as NFPlayerInput;
            }
            if (PlayerInput != null)
            {
                PlayerInput.transform.SetParent(transform);
            }
        }
        #endregion

        yield return null;
        #region Atlas Data
        if (m_AtlasData != null)
        {
            if (m_AtlasData.gameObject.activeInHierarchy)//用于测试的Saver业已存在
            {
                __AtlasData = m_AtlasData;
            }
            else
            {
                __AtlasData = Instantiate(m_AtlasData) as NAtlasManager;
            }
            if (AtlasData != null)
            {
                AtlasData.transform.SetParent(transform);
            }
        }

        if (m_resMangager != null)
        {
            if (m_resMangager.gameObject.activeInHierarchy)//用于测试的Saver业已存在
            {
                __ResourceManager = m_resMangager;
            }
            else
            {
                __ResourceManager = Instantiate(m_resMangager) as NResourceManager;
            }
            if (ResourceManager != null)
            {
                ResourceManager.transform.SetParent(transform);
                // Init is stepped by hand, one MoveNext per frame. Values it yields, such as
                // WaitForSeconds, are discarded, so each of its steps lasts exactly one frame.
                IEnumerator IEN = ResourceManager.Init();
                while (IEN.MoveNext())
                {
                    yield return 0;
                }
            }
        }
        #endregion

        yield return null;
        #region TipWindow
        if (m_NewTipSystme != null)
        {
            if (m_NewTipSystme.gameObject.activeInHierarchy)//用于测试的Saver业已存在
            {
                __NewTipSystem = m_NewTipSystme;
            }
            else
            {
                __NewTipSystem = Instantiate(m_NewTipSystme) as NewTipSystemSaver;
            }
            if (NewTipSystem != null)
            {
                NewTipSystem.transform.SetParent(transform);
            }
        }
        #endregion

        #region NetWork
        if (m_NNNetWork != null)
        {
            if (m_NNNetWork.gameObject.activeInHierarchy)//用于测试的Saver业已存在
            {
                __NetWork = m_NNNetWork;
            }
            else
            {
                __NetWork = Instantiate(m_NNNetWork) as NNNetWork;
            }
            if (m_NNNetWork != null)
            {
                NetWork.transform.SetParent(transform);
            }
        }
        #endregion

        // Being an if rather than a loop, this waits at most one frame, whether or not the formula
        // system is ready.
        if (!NFormulaSystem.Instance.IsReady)
        {
            yield return null;
        }
        #region Account
        if (m_Account != null)
        {
            if (m_Account.gameObject.activeInHierarchy)//用于测试的Saver业已存在
            {
                __Account = m_Account;
            }
            else
            {
                __Account = Instantiate(m_Account) as NAccount;
            }
            if (Account != null)
            {
                Account.transform.SetParent(transform);
            }
            // Setup stops here until the account reports ready; if it never does, IsDone never
            // returns true.
            while (!Account.AccountReady)
            {
                yield return null;
            }
        }
        #endregion

        #region SDKConnect
        if (SDKConnect != null)
        {
            if (SDKConnect.gameObject.activeInHierarchy)//用于测试的Saver业已存在
            {
                __SharedSDK = SDKConnect;
            }
            else
            {
                __SharedSDK = Instantiate(SDKConnect) as SharedSDKConnect;
            }
            if (__SharedSDK != null)
            {
                __SharedSDK.transform.SetParent(transform);
            }
        }
        #endregion

        yield return null;
        #region NFram Global Nodes
        //程序命脉节点在这里创建
        if (m_GlobalNodes != null && m_GlobalNodes.Length > 0)
        {
            foreach (GameObject item in m_GlobalNodes)
            {
                if (item != null)
                {
                    // The copies, not the array entries, go under this object. Each non-null entry
                    // adds 0.2 seconds, so three nodes add 0.6 seconds.
                    GameObject tmp = Instantiate(item) as GameObject;
                    tmp.transform.SetParent(transform);
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }
        #endregion

        // One more second passes before IsDone starts returning true.
        yield return new WaitForSeconds(1f);
        m_State = NLDoingState.jsDone;
    }
    #endregion

    #region 常用接口
    /// <summary>
    /// Does nothing when m_Debug was off or no NFDebug child was found.
    /// </summary>
    public static void Log(string _Log)
    {
        if (Debug != null)
        {
            Debug.Log(_Log);
        }
    }

    public static void Log(NFDebug.EGDebugType type, int level, string log, GameObject obj)
    {
        if (Debug != null)
        {
            Debug.Log(type, level, log, obj);
        }
    }

    /// <summary>
    /// 系统初始化
    /// </summary>
    public static bool IsDone()
    {
        return m_State == NLDoingState.jsDone;
    }

    #region 场景功能

    /// <summary>
    /// 手动加载场景（不常用）
    /// </summary>
    /// <param name="_Scene"></param>
    public static void LoadScene(NFSceneManager.SceneNameMacro _Scene)
    {
        // Like the other forwarding helpers, this does nothing when its manager was never set up.
        if (SceneManager == null)
        {
            return;
        }
        SceneManager.ChangeScene(_Scene);
    }

    /// <summary>
    /// 跳转场景
    /// </summary>
    public static void SwitchSceneInLevel(int _Index)
    {
        if (SceneManager == null)
        {
            return;
        }
        SceneManager.ChangeSceneInLevel(_Index);
    }
    #endregion

    #region 声音功能

    public static void Play2DAudio(AudioClip _Clip)
    {
        if (AudioManager != null)
        {
            AudioManager.Play2DSound(_Clip);
        }
    }

    public static void Play3DAudio(AudioClip _Clip, GameObject _SourceGO)
    {
        if (AudioManager != null)
        {
            AudioManager.Play3DSound(_Clip, _SourceGO);
        }
    }

    public static void PlayBGM(string _ID)
    { 
        if(AudioManager != null)
        {
            AudioManager.PlayBGM(_ID);
        }
    }
    #endregion

    #region 屏幕遮罩
    /// <summary>
    /// 出现遮罩
    /// </summary>
    /// <param name="_Callback"></param>
    /// <returns></returns>
    public static void ShowSimpleMask(NFSScreenMaskControler.VOIDMSG _Callback)
    {
        // Both the scene manager and its mask must exist; otherwise the callback is not invoked.
        if (SceneManager != null && SceneManager.m_SimpleDarkMask != null)
        {
            SceneManager.m_SimpleDarkMask.ShowMask(_Callback);
        }
    }

    /// <summary>
    /// 消除遮罩
    /// </summary>
    /// <param name="_Callback"></param>
    /// <returns></returns>
    public static void HideSimpleMask(NFSScreenMaskControler.VOIDMSG _Callback)
    {
        if (SceneManager != null && SceneManager.m_SimpleDarkMask != null)
        {
            SceneManager.m_SimpleDarkMask.HideMask(_Callback);
        }
    }
    #endregion

    #region 消息池功能
    public static void AddMessage(int _ID, string _Sender, string _Recver, int _LParam, int _HParam, object _Data = null)
    {
        if (MessagePool != null)
        {
            MessagePool.Add(_ID,_Sender,_Recver,_LParam,_HParam,_Data);
        }
    }
    #endregion
    #endregion
    /// <summary>
    /// Children are destroyed and detached so no manager outlives this object, then level 0
    /// is reloaded.
    /// </summary>
    public static void ReStartGame()
    {
        // Destroy is deferred to the end of the frame, so iterating the children while destroying
        // them is fine. DetachChildren then unparents them at once. The static manager properties
        // are not cleared here.
        foreach (Transform child in m_Instance.transform)
        {
            Destroy(child.gameObject);
        }
        m_Instance.transform.DetachChildren();
        // Loads the first scene in the build list.
        Application.LoadLevel(0);
        Destroy(m_Instance.gameObject);
    }

    public static void DALMELIN_ReStartGame(GameObject obj)
    {
        // Erases every PlayerPrefs key, including "FirstTime", then destroys this object without
        // loading a scene.
        PlayerPrefs.DeleteAll();
        Destroy(m_Instance.gameObject);
    }
}
}
