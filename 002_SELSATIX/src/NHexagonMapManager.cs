/*
 * Runs the hex map scene as a singleton. It loads the chapter and chapter-goal tables, waits for
 * the event manager and the map builder, spawns the hero and the chapter's map prefab, then starts
 * background music and marks the map ready. Init is an iterator that must be driven to the end
 * before CurState becomes msReady. Each table read tries a downloaded asset bundle first and falls
 * back to local Resources. The manager also steers the camera after the hero, reacts to
 * move-power, view-range and team-dead messages, lists the chapters the player may travel to, and
 * sends the player back to the main city.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using SELSATIX;
using SELSATIX.U3D.Frame;
using UnityEngine;
using Object = UnityEngine.Object;

public class NHexagonMapManager : NMessageObject
{
    public NHexagonMapData.HexagonMapState CurState;
    public NHexagonMapEventManager EventManager;
    public NHexagonMapDataController DataController;
    
    protected string TestPath = "Chapter/";

    protected string ChapterInfoName = "ChapterInfo";

    protected string PointInfo = "_PointInfo";

    protected string RandomInfo = "_RandomList";

    protected string ChapterGoalInfo = "ChapterGoal";

    /// <summary>
    /// Item key for the bread that the hero uses up as move power.
    /// </summary>
    public static string Breadkey = "material_2_1";

    private static NHexagonMapManager m_Instance;

    public static NHexagonMapManager Instance
    {
        get { return m_Instance; }
    }

    public NHexagonMapHero HeroPrefab;

    public NHexagonMapHero CurPlayer;

    public Camera Main;

    public string SelectCurChapterSymbol;

    public Dictionary<string, DataRecord> MapPointRecord;

    public void Awake()
    {
        CurState = NHexagonMapData.HexagonMapState.msInit;
        // The static instance is set on Awake, so Instance returns null until this object has
        // woken.
        m_Instance = this;
    }

    public bool IsCanControl = true;

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // None of the cases run unless the base handler accepts the message first; _L carries the
        // new value for 61200 and 61201.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case 61200:
                    {
                        CurPlayer.MovePower = _L;
                        break;
                    }
                case 61201:
                    {
                        CurPlayer.DetectionRange = _L;
                        break;
                    }
                // 61008 is sent by the hero after its dead steps; it sends the team back to the
                // fortress and returns home with result 2.
                case 61008:
                    {
                        if (NFrame.Account != null && NFrame.Account.Role != null)
                        {
                            NFrame.Account.Role.TeamDeadBackFortress(true);
                            BackHome(2);
                        }
                    }
                    break;
            }
            return true;
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        // Registers the three ids handled in HandleMessage.
        _ListOfID.Add(61200);
        _ListOfID.Add(61201);
        _ListOfID.Add(61008);
    }

    public IEnumerator Init()
    {
        if (NFrame.Account != null)
        {
            SelectCurChapterSymbol = NFrame.Account.m_CurData.AtSceneSymbol;
        }

        // Runs the table reads inline by stepping the iterator, so Init yields one frame for each
        // step it takes.
        IEnumerator IEN = ReadCharpterInfo();
        while (IEN.MoveNext())
            yield return 0;

        if (EventManager != null)
        {
            EventManager.Init();
            // Waits on flags that EventManager and DataController set when done; a failure that
            // never sets them keeps Init waiting.
            while (!EventManager.m_Successed)
            {
                yield return 0;
            }
        }

        if (DataController != null)
        {
            DataController.CreatMap();
            while (!DataController.m_Success)
            {
                yield return 0;
            }
        }

        if (HeroPrefab != null)
        {
            CurPlayer = (NHexagonMapHero) Instantiate(HeroPrefab);
            CurPlayer.transform.SetParent(transform);
            CurPlayer.transform.localPosition = Vector3.zero;
            if (CurPlayer != null && NFrame.Account != null && NFrame.Account.m_CurData != null)
            {
                // Coming from the intro scene, the hero starts at the account's saved X and Y;
                // from any other scene, it starts at the map centre.
                if (NFrame.SceneManager.GetLastScene() != NFSceneManager.SceneNameMacro.sc_Intro)
                {
                    CurPlayer.DetectionRange = NFrame.Account.Role.GetProperty(NRole.RolePropTpye.IPT_VIEWRANGE).Value;
                    CurPlayer.MovePower = NFrame.Account.Role.GetProperty(NRole.RolePropTpye.IPT_MOVECOST).Value;
                    CurPlayer.Init(DataController.m_MapCenter.X, DataController.m_MapCenter.Y, DataController);
                    CurPlayer.UpDateAccountData();
                }
                else
                {
                    CurPlayer.DetectionRange = NFrame.Account.Role.GetProperty(NRole.RolePropTpye.IPT_VIEWRANGE).Value;
                    CurPlayer.MovePower = NFrame.Account.Role.GetProperty(NRole.RolePropTpye.IPT_MOVECOST).Value;
                    CurPlayer.Init(NFrame.Account.m_CurData.AtSceneX, NFrame.Account.m_CurData.AtSceneY, DataController);
                    CurPlayer.UpDateAccountData();
                }
            }

            string Path = "Prefabs/UI_EX/";
            // The map prefab is looked up by the chapter symbol plus "map"; when it is missing,
            // the map simply gets no overlay.
            ResourceRequest req = Resources.LoadAsync(Path + SelectCurChapterSymbol + "map");
            while (!req.isDone)
            {
                yield return 0;
            }
            if (req.isDone && req.asset != null)
            {
                GameObject tmpObj = req.asset as GameObject;
                GameObject mapInstance = Instantiate(tmpObj) as GameObject;
                mapInstance.transform.SetParent(transform);
                mapInstance.transform.localPosition = Vector3.zero;
                mapInstance.transform.localRotation = Quaternion.identity;
                mapInstance.transform.localScale = Vector3.one;
            }
        }

        NFBGMClipList tmpAduio = Resources.Load<NFBGMClipList>("Audio/" + SelectCurChapterSymbol);
        if (tmpAduio != null)
        {
            CurUseBGMClip = tmpAduio;
        }
        PlayBGMAudio();
        CurState = NHexagonMapData.HexagonMapState.msReady;
        // Saving happens only after the whole load, once the hero's position has been written to
        // the account.
        NSavingManager.Instance.Save();
    }

    private NFBGMClipList CurUseBGMClip;

    public void PlayBGMAudio()
    {

        if( CurUseBGMClip != null && CurUseBGMClip.ClipList != null && CurUseBGMClip.ClipList.Length >0)
        {
            // Range with int bounds excludes the upper bound, so the index always falls within
            // ClipList.
            var randomvalue =  UnityEngine.Random.Range(0, CurUseBGMClip.ClipList.Length);
            // Sends 61102 and then 61100 with the chosen clip, always in that order.
            NFrame.MessagePool.Add(61102, "NhexagonMap", IDALL, 0, 0, null);
            NFrame.MessagePool.Add(61100, "NhexagonMap", IDALL, 0, 0, CurUseBGMClip.ClipList[randomvalue]);
        }
    }

    public Vector3 GetPlayerInScreenPos()
    {
        Vector3 ScreenPlayerPos = Main.WorldToScreenPoint(CurPlayer.transform.position);

        return ScreenPlayerPos;
    }

    public string RootPath
    {
        get { return TestPath; }
    }

    public string PointInfoPath
    {
        get { return PointInfo; }
    }
   
    public string RandomInfoPath
    {
        get { return RandomInfo; }
    }
    public Dictionary<string, NHexagonMapData.ChapterInfo> CharpterInfoDic;
    public Dictionary<string, NHexagonMapData.ChapterGoalData> ChapterGoalDataDic;
    private IEnumerator ReadCharpterInfo()
    {
        if (CharpterInfoDic == null)
        {
            CharpterInfoDic = new Dictionary<string, NHexagonMapData.ChapterInfo>();
        }
        // Waits until the resource manager exists and is ready before checking for a downloaded
        // table.
        while (NFrame.ResourceManager == null)
        {
            yield return 0;
        }
        while (!NFrame.ResourceManager.IsReady)
        {
            yield return 0;
        }

        if (NFrame.ResourceManager.WebDownloadDic != null && NFrame.ResourceManager.WebDownloadDic.ContainsKey(ChapterInfoName))
        {
            Dictionary<string,NWebSetingData> tmpD = NFrame.ResourceManager.WebDownloadDic;
            WWW Request = WWW.LoadFromCacheOrDownload(tmpD[ChapterInfoName].URL,NFrame.ResourceManager.GetVersion);

            // Because Init steps this iterator by hand, yielding the request does not wait for it,
            // so the isDone loop below does the waiting.
            yield return Request;

            while (!Request.isDone)
            {
                yield return 0;
            }
            if (Request.isDone && string.IsNullOrEmpty(Request.error))
            {
                TextAsset Text = Request.assetBundle.mainAsset as TextAsset;
                ReadChaterInfo(Text);
                Request.assetBundle.Unload(false);
            }
            else
            {
                // If the download fails, the same table is read from Resources under "Chapter/".
                IEnumerator<ResourceRequest> IEN = LocalRead(TestPath + ChapterInfoName);
                while (IEN.MoveNext())
                    yield return 0;
                TextAsset Text1 = IEN.Current.asset as TextAsset;
                ReadChaterInfo(Text1);
            }
        }
        else
        {
            IEnumerator<ResourceRequest> IEN0 = LocalRead(TestPath + ChapterInfoName);
            while (IEN0.MoveNext())
                yield return 0;

            TextAsset Text0 = IEN0.Current.asset as TextAsset;
            ReadChaterInfo(Text0);
        }

        if (ChapterGoalDataDic == null)
        {
            ChapterGoalDataDic = new Dictionary<string, NHexagonMapData.ChapterGoalData>();
        }
        while (NFrame.ResourceManager == null)
        {
            yield return 0;
        }
        while (!NFrame.ResourceManager.IsReady)
        {
            yield return 0;
        }

        if (NFrame.ResourceManager.WebDownloadDic != null && NFrame.ResourceManager.WebDownloadDic.ContainsKey(ChapterGoalInfo))
        {
            Dictionary<string, NWebSetingData> tmpD = NFrame.ResourceManager.WebDownloadDic;
            WWW Request = WWW.LoadFromCacheOrDownload(tmpD[ChapterGoalInfo].URL, NFrame.ResourceManager.GetVersion);

            yield return Request;

            while (!Request.isDone)
            {
                yield return 0;
            }
            if (Request.isDone && string.IsNullOrEmpty(Request.error))
            {
                TextAsset Text = Request.assetBundle.mainAsset as TextAsset;
                ReadChapterGoalInfo(Text);
                Request.assetBundle.Unload(false);
                // Ends here so the local fallback below runs only when the download failed.
                yield break;
            }

            IEnumerator<ResourceRequest> IEN = LocalRead(TestPath + ChapterGoalInfo);
            while (IEN.MoveNext())
                yield return 0;
            TextAsset Text1 = IEN.Current.asset as TextAsset;
            ReadChapterGoalInfo(Text1);
            yield break;
        }
        IEnumerator<ResourceRequest> IEN1 = LocalRead(TestPath + ChapterGoalInfo);
        while (IEN1.MoveNext())
            yield return 0;

        TextAsset Text2 = IEN1.Current.asset as TextAsset;
        ReadChapterGoalInfo(Text2);
        yield return 0;
    }

    public IEnumerator<ResourceRequest> LocalRead(string Path)
    {
        // The request itself is yielded last, so it is the final value Current holds before the
        // iteration ends.
        ResourceRequest quset = Resources.LoadAsync(Path);

        while (!quset.isDone)
        {
            yield return null;
        }

        yield return quset;
    }


    public void ReadChaterInfo(TextAsset TextData)
    {
        if (TextData != null)
        {

            // CharSplit is a static setting, so it is set before every parse; rows are split on
            // '\n'.
            NLTable.CharSplit = ',';
            NLTable OW = new NLTable(TextData.text, '\n');
            foreach (NTRow a in OW.Rows)
            {
                NLIni ini = a.ToIni();
                NHexagonMapData.ChapterInfo Data = NLSerialer.DeSerial<NHexagonMapData.ChapterInfo>(ini);

                if (Data != null)
                {
                    // Dictionary.Add throws on a repeated chapter_symbol, so each symbol must
                    // appear only once in the table.
                    CharpterInfoDic.Add(Data.chapter_symbol,Data);
                }
            }
        }
    }

    public void ReadChapterGoalInfo(TextAsset TextData)
    {
        if (TextData != null)
        {

            NLTable.CharSplit = ',';
            NLTable OW = new NLTable(TextData.text, '\n');
            foreach (NTRow a in OW.Rows)
            {
                NLIni ini = a.ToIni();
                NHexagonMapData.ChapterGoalData Data = NLSerialer.DeSerial<NHexagonMapData.ChapterGoalData>(ini);

                if (Data != null)
                {
                    ChapterGoalDataDic.Add(Data.symbol,Data);
                }
            }
        }
    }

 

    public void CamMove(Vector3 Pos)
    {
        // Only x and y follow the hero; the camera keeps its own z depth.
        Main.transform.position = new Vector3(Pos.x,Pos.y,Main.transform.position.z);
    }

    public bool CheckCamPos(Vector3 targetPostion,float MoveSpeed)
    {
        targetPostion.z = Main.transform.position.z;
        // Compares only x and y, since z was copied from the camera.
        float dis = Vector2.Distance(Main.transform.position, targetPostion);
        if (dis >= MoveSpeed * Time.deltaTime)
        {
            Vector3 a = (targetPostion - Main.transform.position).normalized;
            // With a speed of 10 and a deltaTime of 0.02, the camera moves 0.2 per call, so a gap
            // of 1 takes about 5 frames.
            Main.transform.position = Main.transform.position + MoveSpeed * Time.deltaTime * a;
            return false;
        }
        else
        {
            Main.transform.position = targetPostion;
            return true;
        }
    }

    public void HeroMove(NMapGrid _who)
    {
        		// Clicks on grids reach the hero only while IsCanControl is set and a hero exists.
        		if (IsCanControl && CurPlayer != null)
		{
		    CurPlayer.Move (_who);
		}
    }

    public void CallHeroRandomBattleBegin()
    {
        if (CurPlayer != null)
        {
            CurPlayer.RandomBattleBegin();
        }
    }

    public Vector3 GetHeroAtScreenPosition()
    {
        if (CurPlayer != null && Main != null)
        {
           return Main.WorldToScreenPoint(CurPlayer.transform.position);
        }

        // Returns zero when there is no hero or no camera.
        return Vector3.zero;
    }

    public static void MainCityToBattleScene()
    {
        if (NFrame.Account != null)
        {
            NFrame.Account.m_CurData.AtSceneSymbol = NFrame.Account.m_CurData.GetLastAtSceneSymbol();
        }
    }

    public List<NHexagonMapData.ChapterInfo> CanTransChapter()
    {

        List<NHexagonMapData.ChapterInfo> tmpList = new List<NHexagonMapData.ChapterInfo>();
        if (CharpterInfoDic != null)
        {
            foreach (NHexagonMapData.ChapterInfo a in CharpterInfoDic.Values)
            {
                // Chapters whose symbol contains "void", and the current chapter, are never
                // offered.
                if (a.chapter_symbol.Contains("void"))
                {
                    continue;
                }
                if (a.chapter_symbol == SelectCurChapterSymbol)
                {
                    continue;
                }
                FmlCondInfo cond = new FmlCondInfo(a.show_cond);
                // A chapter with no show condition is always listed; otherwise it is listed only
                // when its condition passes.
                if (!cond.IsNULL)
                {
                    if (NGameDataCollector.CheckCond(cond.m_ID, cond.m_Info, cond.m_Sign, cond.m_Value))
                    {
                        tmpList.Add(a);
                    }
                }
                else
                {
                    tmpList.Add(a);
                }
            }
        }

        // The account's max level is kept at the count plus one; for example, 3 listed chapters
        // give 4. Only a change broadcasts 80002 and saves.
        if (tmpList.Count + 1 != NFrame.Account.m_CurData.UserMaxLevel)
        {
            NFrame.Account.m_CurData.UserMaxLevel = tmpList.Count + 1;
            NFrame.AddMessage(80002,"MapHexManager", IDALL,NFrame.Account.m_CurData.UserMaxLevel,0,null);
            NSavingManager.Instance.Save();
        }

        return tmpList;
    }

    public void BackHome(int _Res)
    {
        // Updates the account first, saves, and switches to the main city last.
        NFrame.Account.RoleChangeScene(2, 0, 0, (int)NFrame.SceneManager.GetCurrentScene());
        NFrame.Account.m_CurData.AtSceneSymbol = string.Empty;
        // Keeps the chapter being left so MainCityToBattleScene can restore it later.
        NFrame.Account.m_CurData.LastAtSceneSymbol = Instance.SelectCurChapterSymbol;
        NFrame.Account.Role.ExpeditionTeamBackFortress();
        NFrame.Account.Role.m_BackType = _Res; //0:正常结束, 1:打完所有关卡, 2:死亡回城
        NFrame.SavingManager.Save();
        NFrame.SceneManager.ChangeScene(NFSceneManager.SceneNameMacro.sc_MainCity);

    }
}
