/*
 * Loads the game's configuration tables at startup and keeps them in public dictionaries and lists
 * for the rest of the game to look up by symbol. Init first runs WebDownLoadDicLoad, which fetches
 * a version number and a table of download entries keyed by symbol. For each config table, Init
 * then looks up that table's path field in the download entries: if there is an entry, it
 * downloads the asset bundle at that entry's URL with the cached version; if there is no entry or
 * the download fails, it loads "Config/" plus the path from Resources. Each table's text goes to a
 * Read method that fills one container, and IsReady turns true only after every table has been
 * read. Init must finish before GetAllHeroSymbol or any container lookup is used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static JW_Class;
public class NResourceManager : NMessageObject
{
    /// <summary>
    /// PlayerPrefs key under which the last version number fetched from VersionWebURL is stored, so
    /// an offline start can reuse it.
    /// </summary>
    private const string VesionKey = "Version";

    /// <summary>
    /// Download entries keyed by their symbol. Init looks these up with the *Path fields below, so
    /// a table's path string must equal the symbol of its download entry for the web copy to be
    /// used.
    /// </summary>
    public Dictionary<string, NWebSetingData> WebDownloadDic;
    public Dictionary<string, NResourceData> ResStaticDic;
    public Dictionary<string, NHeroData> HeroStaticDic;
    public Dictionary<string, NItemData> ItemStaticDic;
    /// <summary>
    /// Maps each ItemFlag enum name to a single-bit mask (1 shifted left by the enum value), built
    /// once in Init.
    /// </summary>
    public Dictionary<string, int> ItemFlags;
    public Dictionary<string, TextDescption> DescptionStaticDic;
    public Dictionary<string, SceneTextInfo> SceneInfoStaticDic;
    /// <summary>
    /// Set to null in Awake and rebuilt empty in Init, so it only ever holds rows read by
    /// ReadMonster during the current Init.
    /// </summary>
    public Dictionary<string, NMonsterData> MonsterDynamicDic;
    public Dictionary<string, NPassiveSkillData> SkillDataDic;
    public Dictionary<string, NKSkillObject> HeroSkillDic;
    public Dictionary<string, NKStateObject> HeroStateInfoDic;
    public Dictionary<string, NLoadingTipsData> LoadingTipsDic;
    public List<RestrainObject> RestrainList;
    /// <summary>
    /// Cache of hero symbols sorted by weight. GetAllHeroSymbol rebuilds it only when it holds
    /// fewer entries than HeroStaticDic.
    /// </summary>
    public List<string> m_HeroSymbolInSort;
    public List<ShopDataDiamond> jw_Diamond_Data;
    public List<ShopDataRMB> jw_ShopDataRMB;
    public List<SignData> jw_Sign_Data;
    public Dictionary<string, JW_Guide_Data> jw_Guide_Data;
   
    /// <summary>
    /// Set in Awake. Before any Awake has run, Instance returns null.
    /// </summary>
    protected static NResourceManager m_Instance;

    

    /// <summary>
    /// Prefix added to every *Path field when a table falls back to Resources.LoadAsync.
    /// </summary>
    private string RootPath = "Config/";
    /// <summary>
    /// Each *Path field has two roles: it is the key looked up in WebDownloadDic, and, prefixed by
    /// RootPath, it is the Resources path used when no web copy is available.
    /// </summary>
    public string ResDicPath;
    public string HeroDicPath;
    public string ItemDicPath;
    public string DescptionDicPath;
    public string SceneInfoDicPath;
    public string SkillDataDicPath;
    public string HeroSkillDataDicPath;
    public string HeroStateInfoDataPath;
    public string MonsterInfoPath;
    public string RestrainPath;
    public string DiamondDataPath;
    public string ShopDataRMBPath;
    public string SignDataPath;
    public string LoadingTipsPath;
    public string guideDataPath;
    /// <summary>
    /// Set true as the last step of Init, after every table has been read. Code that reads the
    /// containers can poll it.
    /// </summary>
    public bool IsReady = false;


    /// <summary>
    /// Fetched first. Its response text must be a plain integer for int.Parse in
    /// WebDownLoadDicLoad.
    /// </summary>
    public string VersionWebURL;
    /// <summary>
    /// Asset bundle whose main TextAsset lists the download entries that fill WebDownloadDic.
    /// </summary>
    public string DownLoadTableURL;
    /// <summary>
    /// Stays 0 until WebDownLoadDicLoad runs. It is then the version passed to every
    /// LoadFromCacheOrDownload call, so all bundles are cached under one shared version number.
    /// </summary>
    private int CurVersion=0;

    /// <summary>
    /// Returns whichever component ran Awake last. If several NResourceManager objects exist, the
    /// last one to wake replaces the earlier ones.
    /// </summary>
    public static NResourceManager Instance
    {
        get
        {

            return m_Instance;

        }
    }

    public string GetRootPath
    {
        get { return RootPath; }
    }

    /// <summary>
    /// Registers this component as the shared instance before any Start or coroutine can use
    /// Instance.
    /// </summary>
    void Awake()
    {
        m_Instance = this;
        // Drops any monster dictionary assigned before Awake, so Init always creates an empty one.
        if (MonsterDynamicDic != null)
        {
            MonsterDynamicDic = null;
        }
    }

    public int GetVersion
    {
        get { return CurVersion; }
    }

    /// <summary>
    /// Resolves CurVersion and fills WebDownloadDic. Init steps this enumerator by hand and yields
    /// 0 for each step, discarding the WWW objects yielded here. The isDone loops are therefore
    /// what actually waits for each request.
    /// </summary>
    IEnumerator WebDownLoadDicLoad()
    {
        if (WebDownloadDic == null)
        {
            WebDownloadDic = new Dictionary<string, NWebSetingData>();
        }
        WWW VersionW = new WWW(VersionWebURL);
        // Yielding the WWW only waits when this runs directly as a Unity coroutine. Under Init's
        // manual stepping, the loop below does the waiting.
        yield return VersionW;
        while(!VersionW.isDone)
        {
            yield return 0;
        
        }
        int VersionInt = 0;
        // Only a finished request with no error is parsed. On error, VersionInt stays 0 and the
        // stored value is used below.
        if (VersionW.isDone && string.IsNullOrEmpty(VersionW.error))
        {
            string VersionStr = VersionW.text;
            // Text that is not an integer makes int.Parse throw. The exception leaves this
            // enumerator through MoveNext and ends Init as well.
            VersionInt = int.Parse(VersionStr);
            PlayerPrefs.SetInt(VesionKey, VersionInt);
        }
        // A failed request, or a server answer of "0", falls back to the stored version. Example:
        // a run that received "7" stores 7, and a later offline run gets 0 here and reads 7 back,
        // so cached bundles for version 7 can still load.
        if (VersionInt == 0)
        {
            VersionInt = PlayerPrefs.GetInt(VesionKey, 0);
        }
        CurVersion = VersionInt;
        // LoadFromCacheOrDownload reuses a cached bundle stored under the same URL and version.
        // Raising the server's version number therefore makes every bundle download again.
        WWW WebUrlDic = WWW.LoadFromCacheOrDownload(DownLoadTableURL,VersionInt);
        yield return WebUrlDic;
        while(!WebUrlDic.isDone)
        {
            yield return 0;

        }
        if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
        {
            // Only the bundle's main asset is read, and it must be a TextAsset. Otherwise textA is
            // null and WebDownloadDic stays empty.
            TextAsset textA = WebUrlDic.assetBundle.mainAsset as TextAsset;
            if (textA != null)
            {
                string DicData = textA.text;
                // CharSplit is a static shared by every table parse, so each parse sets it to ','
                // first instead of relying on its previous value.
                if (!SELSATIX.NLTable.CharSplit.Equals(','))
                {
                    SELSATIX.NLTable.CharSplit = ',';
                }
                // Each row is turned into an Ini and deserialized into one NWebSetingData. '\n' is
                // passed for rows and the static CharSplit for fields.
                SELSATIX.NLTable Table = new SELSATIX.NLTable(DicData, '\n');
                foreach (SELSATIX.NTRow Row in Table.Rows)
                {
                    SELSATIX.NLIni Ini = Row.ToIni();
                    NWebSetingData tmpData = SELSATIX.NLSerialer.DeSerial<NWebSetingData>(Ini);
                    // If two rows share a symbol, the first one read is kept and later ones are
                    // dropped without any error.
                    if (WebDownloadDic != null && !WebDownloadDic.ContainsKey(tmpData.symbol))
                        WebDownloadDic.Add(tmpData.symbol, tmpData);
                }

            }
            // Unload(false) releases the bundle but leaves already loaded assets in place. The
            // table text has been consumed by this point.
            WebUrlDic.assetBundle.Unload(false);
        }
        yield return 0;
    }


    /// <summary>
    /// Startup sequence that can be run as a coroutine. The order is fixed: the version and
    /// download entries first, then the containers, then the ItemFlags masks, then each table in
    /// turn. Each table's block follows the same three-way choice: web bundle, Resources fallback
    /// after a failed download, or Resources when there is no download entry. Every table is read
    /// before IsReady is set.
    /// </summary>
    public IEnumerator Init()
    {
        IEnumerator IEN = WebDownLoadDicLoad();
        // Drives WebDownLoadDicLoad inline, yielding one frame per step, so CurVersion and
        // WebDownloadDic are ready before any table lookup below.
        while(IEN.MoveNext())
        {
            yield return 0;
        }
        // Containers are created only when null. Rows read by a later Init call would be added to
        // what is already there rather than replacing it.
        if (ResStaticDic == null)
        {
            ResStaticDic = new Dictionary<string, NResourceData>();
        }
        if (HeroStaticDic == null)
        {
            HeroStaticDic = new Dictionary<string, NHeroData>();
        }
        if (ItemStaticDic == null)
        {
            ItemStaticDic = new Dictionary<string, NItemData>();
        }
        if (DescptionStaticDic == null)
        {
            DescptionStaticDic = new Dictionary<string, TextDescption>();

        }
        if (SceneInfoStaticDic == null)
        {
            SceneInfoStaticDic = new Dictionary<string, SceneTextInfo>();
        }
        if (ItemFlags == null)
        {
            ItemFlags = new Dictionary<string, int>();
        }
        if (SkillDataDic == null)
        {
            SkillDataDic = new Dictionary<string, NPassiveSkillData>();
        }
        if (HeroSkillDic == null)
        {
            HeroSkillDic = new Dictionary<string, NKSkillObject>();
        }
        if (HeroStateInfoDic == null)
        {
            HeroStateInfoDic = new Dictionary<string, NKStateObject>();
        }

        if (MonsterDynamicDic == null)
        {
            MonsterDynamicDic = new Dictionary<string, NMonsterData>();
        }
        if (RestrainList == null)
            RestrainList = new List<RestrainObject>();

        if (jw_Diamond_Data == null)
            jw_Diamond_Data = new List<ShopDataDiamond>();

        if (jw_ShopDataRMB == null)
            jw_ShopDataRMB = new List<ShopDataRMB>();

        if (jw_Sign_Data == null)
            jw_Sign_Data = new List<SignData>();

        if (LoadingTipsDic == null)
            LoadingTipsDic = new Dictionary<string, NLoadingTipsData>();

		if(jw_Guide_Data == null)
			jw_Guide_Data = new Dictionary<string,JW_Guide_Data>();

        // ItemFlags is filled with Add, so Init expects to run once: a second run hits names that
        // are already present and Add throws ArgumentException.
        System.Type EumTpye = typeof(ItemFlag);

        // The foreach converts each enum value to int. This requires ItemFlag's values to fit an
        // int.
        foreach (int Index in System.Enum.GetValues(EumTpye))
        {
            Debug.Log("index == " + Index);
            string Name = System.Enum.GetName(EumTpye,Index);
            // Example: an enum value of 3 gives 1 << 3 = 8. C# masks an int shift count to its low
            // 5 bits, so a value of 33 would give 2, the same mask as value 1.
            int FlagNum = 1 << Index;
            Debug.Log("FlagNum == " + FlagNum);
            ItemFlags.Add(Name, FlagNum );
        }

        // One variable is reused by every table block. Each block assigns it just before handing
        // it to that block's Read method.
        TextAsset Text;

        // Resource table. Used from the web when a download entry's symbol equals ResDicPath,
        // otherwise from Resources.
        if (WebDownloadDic!= null && WebDownloadDic.ContainsKey(ResDicPath))
        {
                // The entry's URL is paired with the shared CurVersion, not a version of its own.
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[ResDicPath].URL, CurVersion);
                // Yielding the WWW waits for it when Init runs as a Unity coroutine. The isDone
                // loop covers callers that step Init by hand.
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadResouce(Text);
                    // The bundle is released only after ReadResouce has copied every row into
                    // ResStaticDic.
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    // A failed download falls back to the copy bundled in Resources, under
                    // RootPath plus the same path string.
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + ResDicPath);
                    while(IENR.MoveNext())
                    {
                        yield return 0;
                    
                    }
                    // Once LocalRead is exhausted, Current still holds the last value it yielded,
                    // the finished ResourceRequest. A missing resource gives a null asset, and
                    // ReadResouce then skips the table.
                    Text = IENR.Current.asset as TextAsset;
                    ReadResouce(Text);
                }

        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + ResDicPath);
            while (IENR.MoveNext())
            {
                yield return 0;

            }
            Text = IENR.Current.asset as TextAsset;
            ReadResouce(Text);
        }


        // Hero table, same download-or-Resources choice, filling HeroStaticDic through ReadHero.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(HeroDicPath))
        {
        
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[HeroDicPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadHero(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + HeroDicPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadHero(Text);
                }
        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + HeroDicPath);
            while (IENR.MoveNext())
            {
                yield return 0;

            }
            Text = IENR.Current.asset as TextAsset;
            ReadHero(Text);
        }

        // Item table into ItemStaticDic through ReadItem.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(ItemDicPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[ItemDicPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadItem(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + ItemDicPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadItem(Text);
                }
        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + ItemDicPath);
            while (IENR.MoveNext())
            {
                yield return 0;

            }
            Text = IENR.Current.asset as TextAsset;
            ReadItem(Text);
        }
        // Description table into DescptionStaticDic through ReadDescption.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(DescptionDicPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[DescptionDicPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadDescption(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + DescptionDicPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadDescption(Text);
                }
        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + DescptionDicPath);
            while (IENR.MoveNext())
            {
                yield return 0;

            }
            Text = IENR.Current.asset as TextAsset;
            ReadDescption(Text);
        }
        // Scene text table into SceneInfoStaticDic through ReadSceneInfo.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(SceneInfoDicPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[SceneInfoDicPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadSceneInfo(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + SceneInfoDicPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadSceneInfo(Text);
                }
        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + SceneInfoDicPath);
            while (IENR.MoveNext())
            {
                yield return 0;

            }
            Text = IENR.Current.asset as TextAsset;
            ReadSceneInfo(Text);
        }
        // Passive skill table into SkillDataDic through ReadSkillData.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(SkillDataDicPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[SkillDataDicPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadSkillData(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + SkillDataDicPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadSkillData(Text);
                }
        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + SkillDataDicPath);
            while (IENR.MoveNext())
            {
                yield return 0;

            }
            Text = IENR.Current.asset as TextAsset;
            ReadSkillData(Text);
        }
        // Hero skill table. ReadHeroSkillData does not check for a null TextAsset, so the loaded
        // asset must exist and be a TextAsset.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(HeroSkillDataDicPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[HeroSkillDataDicPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadHeroSkillData(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + HeroSkillDataDicPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadHeroSkillData(Text);
                }
        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + HeroSkillDataDicPath);
            while (IENR.MoveNext())
            {
                yield return 0;

            }
            Text = IENR.Current.asset as TextAsset;
            ReadHeroSkillData(Text);
        }

        // Monster table into the MonsterDynamicDic that Init created.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(MonsterInfoPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[MonsterInfoPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadMonster(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + MonsterInfoPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadMonster(Text);
                }

        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + MonsterInfoPath);
            while (IENR.MoveNext())
            {
                yield return 0;
            }
            Text = IENR.Current.asset as TextAsset;
            ReadMonster(Text);
        }

        // Hero state table. ReadHeroStateInfoData adds without a key check, so every state_symbol
        // in it must be unique.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(HeroStateInfoDataPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[HeroStateInfoDataPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadHeroStateInfoData(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + HeroStateInfoDataPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadHeroStateInfoData(Text);
                }

        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + HeroStateInfoDataPath);
            while (IENR.MoveNext())
            {
                yield return 0;
            }
            Text = IENR.Current.asset as TextAsset;
            ReadHeroStateInfoData(Text);
        }

        // Restrain table, appended row by row to RestrainList. Like the readers below it, this one
        // needs a non-null TextAsset.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(RestrainPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[RestrainPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadRestrainList(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + RestrainPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadRestrainList(Text);
                }

        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + RestrainPath);
            while (IENR.MoveNext())
            {
                yield return 0;
            }
            Text = IENR.Current.asset as TextAsset;
            ReadRestrainList(Text);
        }

        // Diamond shop table, appended to jw_Diamond_Data.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(DiamondDataPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[DiamondDataPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadDiamondData(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + DiamondDataPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadDiamondData(Text);
                }

        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + DiamondDataPath);
            while (IENR.MoveNext())
            {
                yield return 0;
            }
            Text = IENR.Current.asset as TextAsset;
            ReadDiamondData(Text);
        }

        // ShopDataRMB table, appended to jw_ShopDataRMB.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(ShopDataRMBPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[ShopDataRMBPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadDataRMB(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + ShopDataRMBPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadDataRMB(Text);
                }

        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + ShopDataRMBPath);
            while (IENR.MoveNext())
            {
                yield return 0;
            }
            Text = IENR.Current.asset as TextAsset;
            ReadDataRMB(Text);
        }

        // Sign table, appended to jw_Sign_Data.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(SignDataPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[SignDataPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadSignData(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + SignDataPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadSignData(Text);
                }

        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + SignDataPath);
            while (IENR.MoveNext())
            {
                yield return 0;
            }
            Text = IENR.Current.asset as TextAsset;
            ReadSignData(Text);
        }

        // Loading tips table into LoadingTipsDic. ReadLoadingTips skips a null TextAsset.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(LoadingTipsPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[LoadingTipsPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadLoadingTips(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + LoadingTipsPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadLoadingTips(Text);
                }

        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + LoadingTipsPath);
            while (IENR.MoveNext())
            {
                yield return 0;
            }
            Text = IENR.Current.asset as TextAsset;
            ReadLoadingTips(Text);
        }

        // Guide table into jw_Guide_Data, keyed by the guide id as a string.
        if (WebDownloadDic != null && WebDownloadDic.ContainsKey(guideDataPath))
        {
            
                WWW WebUrlDic = WWW.LoadFromCacheOrDownload(WebDownloadDic[guideDataPath].URL, CurVersion);
                yield return WebUrlDic;
                while (!WebUrlDic.isDone)
                {
                    yield return 0;
                }
                if (WebUrlDic.isDone && string.IsNullOrEmpty(WebUrlDic.error))
                {
                    Text = WebUrlDic.assetBundle.mainAsset as TextAsset;
                    ReadGuideData(Text);
                    WebUrlDic.assetBundle.Unload(false);
                }
                else
                {
                    IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + guideDataPath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;

                    }
                    Text = IENR.Current.asset as TextAsset;
                    ReadGuideData(Text);
                }

        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(RootPath + guideDataPath);
            while (IENR.MoveNext())
            {
                yield return 0;
            }
            Text = IENR.Current.asset as TextAsset;
            ReadGuideData(Text);
        }

        // Set only after the last table is read. An exception in any earlier step leaves it false.
        IsReady = true;
        yield return 0;
      
    }

    /// <summary>
    /// Starts an async Resources load and yields null each step until it finishes, then yields the
    /// finished request once. Callers run it to the end and read Current afterwards.
    /// </summary>
    public IEnumerator<ResourceRequest> LocalRead(string Path)
    {
        ResourceRequest quset = Resources.LoadAsync(Path);
        while (!quset.isDone)
        {
            yield return null;
        }
        yield return quset;
    }

    /// <summary>
    /// Fills ResStaticDic keyed by res_symbol. A null TextAsset is ignored, and duplicate symbols
    /// keep the first row read.
    /// </summary>
    protected void ReadResouce(TextAsset Text)
    {
        if (Text != null)
        {
            if (!SELSATIX.NLTable.CharSplit.Equals(','))
            {
                SELSATIX.NLTable.CharSplit = ',';
            }
            SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
            foreach (SELSATIX.NTRow Row in Table.Rows)
            {
                SELSATIX.NLIni Ini = Row.ToIni();
                NResourceData tmpData = SELSATIX.NLSerialer.DeSerial<NResourceData>(Ini);
                if (ResStaticDic != null && !ResStaticDic.ContainsKey(tmpData.res_symbol))
                    ResStaticDic.Add(tmpData.res_symbol, tmpData);
            }

        }

    }
    /// <summary>
    /// Fills HeroStaticDic keyed by hero_symbol. The first row wins on duplicates and null input is
    /// ignored. GetAllHeroSymbol sorts these entries later.
    /// </summary>
    protected void ReadHero(TextAsset Text)
    {
        if (Text != null)
        {
            if (!SELSATIX.NLTable.CharSplit.Equals(','))
            {
                SELSATIX.NLTable.CharSplit = ',';
            }
            SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
            foreach (SELSATIX.NTRow Row in Table.Rows)
            {
                SELSATIX.NLIni Ini = Row.ToIni();
                NHeroData tmpData = SELSATIX.NLSerialer.DeSerial<NHeroData>(Ini);
                if (HeroStaticDic != null && !HeroStaticDic.ContainsKey(tmpData.hero_symbol))
                    HeroStaticDic.Add(tmpData.hero_symbol, tmpData);
            }

        }

    }

    /// <summary>
    /// Fills ItemStaticDic keyed by item_symbol, skipping null input and rows whose symbol is
    /// already present.
    /// </summary>
    protected void ReadItem(TextAsset Text)
    {
        if (Text != null)
        {
            if (!SELSATIX.NLTable.CharSplit.Equals(','))
            {
                SELSATIX.NLTable.CharSplit = ',';
            }
            SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
            foreach (SELSATIX.NTRow Row in Table.Rows)
            {
                SELSATIX.NLIni Ini = Row.ToIni();
                NItemData tmpData = SELSATIX.NLSerialer.DeSerial<NItemData>(Ini);
                if (ItemStaticDic != null && !ItemStaticDic.ContainsKey(tmpData.item_symbol))
                    ItemStaticDic.Add(tmpData.item_symbol, tmpData);
            }

        }

    }

    /// <summary>
    /// Fills DescptionStaticDic keyed by each row's code, with the same null skip and
    /// first-row-wins rule.
    /// </summary>
    protected void ReadDescption(TextAsset Text)
    {

        if (Text != null)
        {
            if (!SELSATIX.NLTable.CharSplit.Equals(','))
            {
                SELSATIX.NLTable.CharSplit = ',';
            }
            SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
            foreach (SELSATIX.NTRow Row in Table.Rows)
            {
                SELSATIX.NLIni Ini = Row.ToIni();
                TextDescption tmpData = SELSATIX.NLSerialer.DeSerial<TextDescption>(Ini);
                if (DescptionStaticDic != null && !DescptionStaticDic.ContainsKey(tmpData.code))
                    DescptionStaticDic.Add(tmpData.code, tmpData);
            }

        }
    }

    /// <summary>
    /// Fills SceneInfoStaticDic keyed by scene_symbol, with the same null skip and first-row-wins
    /// rule.
    /// </summary>
    protected void ReadSceneInfo(TextAsset Text)
    {
        if (Text != null)
        {
            if (!SELSATIX.NLTable.CharSplit.Equals(','))
            {
                SELSATIX.NLTable.CharSplit = ',';
            }
            SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
            foreach (SELSATIX.NTRow Row in Table.Rows)
            {
                SELSATIX.NLIni Ini = Row.ToIni();
                SceneTextInfo tmpData = SELSATIX.NLSerialer.DeSerial<SceneTextInfo>(Ini);
                if (SceneInfoStaticDic != null && !SceneInfoStaticDic.ContainsKey(tmpData.scene_symbol))
                    SceneInfoStaticDic.Add(tmpData.scene_symbol, tmpData);
            }

        }
    }
    /// <summary>
    /// 讀取被动技能数据
    /// </summary>
    /// <param name="Text"></param>
    public  void ReadSkillData(TextAsset Text)
    {
        // Null input is ignored, and duplicate passive_skill_symbol rows keep the first one read.
        if (Text != null)
        {
            if (!SELSATIX.NLTable.CharSplit.Equals(','))
            {
                SELSATIX.NLTable.CharSplit = ',';
            }
            SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
            foreach (SELSATIX.NTRow Row in Table.Rows)
            {
                SELSATIX.NLIni Ini = Row.ToIni();
                NPassiveSkillData tmpData = SELSATIX.NLSerialer.DeSerial<NPassiveSkillData>(Ini);
                if (SkillDataDic != null && !SkillDataDic.ContainsKey(tmpData.passive_skill_symbol))
                    SkillDataDic.Add(tmpData.passive_skill_symbol, tmpData); 
            }

        }
    }
    /// <summary>
    /// Fills HeroSkillDic keyed by SkillSymbol. Text is used directly, so a null argument throws
    /// NullReferenceException. Duplicate symbols keep the first row.
    /// </summary>
    public void ReadHeroSkillData(TextAsset Text)
    {

        if (!SELSATIX.NLTable.CharSplit.Equals(','))
        {
            SELSATIX.NLTable.CharSplit = ',';
        }
        SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
        for (int i = 0; i < Table.Rows.Count; i++)
        {
            SELSATIX.NLIni Ini = Table.Rows[i].ToIni();
            NKSkillObject tmpData = SELSATIX.NLSerialer.DeSerial<NKSkillObject>(Ini);
            if (HeroSkillDic != null && !HeroSkillDic.ContainsKey(tmpData.SkillSymbol))
                HeroSkillDic.Add(tmpData.SkillSymbol, tmpData);

        }
    }

    /// <summary>
    /// Fills HeroStateInfoDic keyed by state_symbol. CharSplit is set even when Text is null, and
    /// the table is then skipped.
    /// </summary>
    public void ReadHeroStateInfoData(TextAsset Text)
    {
        if (!SELSATIX.NLTable.CharSplit.Equals(','))
        {
            SELSATIX.NLTable.CharSplit = ',';
        }
        if (Text != null)
        {
            SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                SELSATIX.NLIni Ini = Table.Rows[i].ToIni();
                NKStateObject tmpData = SELSATIX.NLSerialer.DeSerial<NKStateObject>(Ini);
                // Add is called with no ContainsKey check, so a repeated state_symbol throws
                // ArgumentException. That exception leaves Init and leaves IsReady false.
                HeroStateInfoDic.Add(tmpData.state_symbol, tmpData); 

            }
        }

    }

    /// <summary>
    /// Fills MonsterDynamicDic keyed by mn_symbol, skipping null input and duplicate symbols.
    /// </summary>
    public void ReadMonster(TextAsset Text)
    {
        if (Text != null)
        {
            if (!SELSATIX.NLTable.CharSplit.Equals(','))
            {
                SELSATIX.NLTable.CharSplit = ',';
            }
            SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
            foreach (SELSATIX.NTRow Row in Table.Rows)
            {
                SELSATIX.NLIni Ini = Row.ToIni();
                NMonsterData tmpData = SELSATIX.NLSerialer.DeSerial<NMonsterData>(Ini);
                if (MonsterDynamicDic != null && !MonsterDynamicDic.ContainsKey(tmpData.mn_symbol))
                    MonsterDynamicDic.Add(tmpData.mn_symbol, tmpData);
            }   

        }
        
    }

    /// <summary>
    /// Appends one RestrainObject per row to RestrainList. Every row is kept, including repeats,
    /// and Text must not be null.
    /// </summary>
    public void ReadRestrainList(TextAsset Text)
    {
        if (!SELSATIX.NLTable.CharSplit.Equals(','))
        {
            SELSATIX.NLTable.CharSplit = ',';
        }
        SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
        for (int i = 0; i < Table.Rows.Count; i++)
        {
            SELSATIX.NLIni Ini = Table.Rows[i].ToIni();
            RestrainObject tmpData = SELSATIX.NLSerialer.DeSerial<RestrainObject>(Ini);
            RestrainList.Add(tmpData);
        }
    }

    /// <summary>
    /// Appends every row to jw_Diamond_Data in file order. Text must not be null.
    /// </summary>
    public void ReadDiamondData(TextAsset Text)
    {
        if (!SELSATIX.NLTable.CharSplit.Equals(','))
        {
            SELSATIX.NLTable.CharSplit = ',';
        }
        SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
        for (int i = 0; i < Table.Rows.Count; i++)
        {
            SELSATIX.NLIni Ini = Table.Rows[i].ToIni();
            ShopDataDiamond tmpData = SELSATIX.NLSerialer.DeSerial<ShopDataDiamond>(Ini);
            jw_Diamond_Data.Add(tmpData);
        }  
    }
   
    /// <summary>
    /// Appends every row to jw_ShopDataRMB in file order. Text must not be null.
    /// </summary>
    public void ReadDataRMB(TextAsset Text)
    {
        if (!SELSATIX.NLTable.CharSplit.Equals(','))
        {
            SELSATIX.NLTable.CharSplit = ',';
        }
        SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
        for (int i = 0; i < Table.Rows.Count; i++)
        {
            SELSATIX.NLIni Ini = Table.Rows[i].ToIni();
            ShopDataRMB tmpData = SELSATIX.NLSerialer.DeSerial<ShopDataRMB>(Ini);
            jw_ShopDataRMB.Add(tmpData);  //将获得的游戏物品存于列表中    
        }       
    }

    /// <summary>
    /// Appends every row to jw_Sign_Data in file order. Text must not be null.
    /// </summary>
    public void ReadSignData(TextAsset Text)
    {
        if (!SELSATIX.NLTable.CharSplit.Equals(','))
        {
            SELSATIX.NLTable.CharSplit = ',';
        }
        SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
        for (int i = 0; i < Table.Rows.Count; i++)
        {
            SELSATIX.NLIni Ini = Table.Rows[i].ToIni();
            SignData tmpData = SELSATIX.NLSerialer.DeSerial<SignData>(Ini);
            jw_Sign_Data.Add(tmpData);  //将获得的游戏物品存于列表中   
        }      
    }

    /// <summary>
    /// Fills jw_Guide_Data keyed by the string form of guide_id. Text must not be null.
    /// </summary>
    public void ReadGuideData(TextAsset Text)
    {
        if (!SELSATIX.NLTable.CharSplit.Equals(','))
        {
            SELSATIX.NLTable.CharSplit = ',';
        }
        SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
        for (int i = 0; i < Table.Rows.Count; i++)
        {
            SELSATIX.NLIni Ini = Table.Rows[i].ToIni();
            JW_Guide_Data tmpData = SELSATIX.NLSerialer.DeSerial<JW_Guide_Data>(Ini);
         
			// "" + guide_id turns the id into its string form, so a guide_id of 12 is stored under
			// "12". A repeated id keeps the first row.
			if(jw_Guide_Data != null && !jw_Guide_Data.ContainsKey("" + tmpData.guide_id))
			{
				jw_Guide_Data.Add("" + tmpData.guide_id, tmpData);
			}
        }      
    }

    public void AddMonsterDicRef(Dictionary<string, NMonsterData> _MonsterDic)
    { 
   
    }

    public void RemoveMonsterDicRef()
    {

    }

    /// <summary>
    /// Only acts when the base class accepts the message. It then checks for the ID registered in
    /// InterestAdd and returns true, otherwise it returns false without looking at the ID.
    /// </summary>
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case 1301:
                    // Only an _L value of 1 leads to RemoveMonsterDicRef. Other _L values still
                    // return true.
                    if (_L == 1)
                    {
                        RemoveMonsterDicRef();
                    }
                    break;
            }
            return true; 

        }
        return false;
    }

    /// <summary>
    /// Keeps the IDs added by the base class and adds the one message this class handles in
    /// HandleMessage.
    /// </summary>
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(1301);
    }

    /// <summary>
    /// Returns hero symbols ordered by descending weight. It reads HeroStaticDic directly, so it
    /// must be called after Init has created and filled it. The cached list itself is returned, not
    /// a copy.
    /// </summary>
    public List<string> GetAllHeroSymbol()
    {
        if (m_HeroSymbolInSort == null)
        {
            m_HeroSymbolInSort = new List<string>();
        }
        // Rebuilds only when the cache has fewer symbols than the dictionary. After the first full
        // build, later calls return the cached list unchanged.
        if (m_HeroSymbolInSort.Count < HeroStaticDic.Count)
        {
            m_HeroSymbolInSort.Clear();
            List<NHeroData> SortData = new List<NHeroData>();
            int Count = 0;
            foreach (NHeroData hData in HeroStaticDic.Values)
            { 
                Count = SortData.Count;
                if (Count < 1)                           
                    SortData.Add(hData);
                else
                {
                    bool IsInsert = false;
                    // Insertion sort that keeps SortData in descending weight. It scans from the
                    // end for the last entry heavier than hData and inserts right after it.
                    // Example with weights arriving 3, 8, 5: [3], then 8 finds nothing heavier and
                    // goes to the front, giving [8,3], then 5 stops at 8 and is inserted at 1,
                    // giving [8,5,3].
                    for (int i = Count - 1; i >= 0; i--)
                    {
                        if (SortData[i].weight > hData.weight)
                        {
                            if (i >= Count)
                            {
                                SortData.Add(hData);
                            }
                            else
                            {
                                SortData.Insert(i + 1, hData);
                            }
                            IsInsert = true; 
                            break;
                        }
                    }
                    // Nothing in the list outweighs hData, so it becomes the first entry. With
                    // equal weights, the hero enumerated later ends up ahead of the earlier ones.
                    if (!IsInsert)
                        SortData.Insert(0,hData);
                }
            }
            // Copies only the symbols, keeping the sorted order. Null entries are skipped.
            foreach (NHeroData hData in SortData)
            {
                if (hData != null)
                {
                    m_HeroSymbolInSort.Add(hData.hero_symbol);
                }
            }
        }
        return m_HeroSymbolInSort;

    }

    /// <summary>
    /// Fills LoadingTipsDic keyed by tips_symbol, skipping null input and rows whose symbol is
    /// already present.
    /// </summary>
    protected void ReadLoadingTips(TextAsset Text)
    {

        if (Text != null)
        {
            if (!SELSATIX.NLTable.CharSplit.Equals(','))
            {
                SELSATIX.NLTable.CharSplit = ',';
            }
            SELSATIX.NLTable Table = new SELSATIX.NLTable(Text.text, '\n');
            foreach (SELSATIX.NTRow Row in Table.Rows)
            {
                SELSATIX.NLIni Ini = Row.ToIni();
                NLoadingTipsData tmpData = SELSATIX.NLSerialer.DeSerial<NLoadingTipsData>(Ini);
                if (LoadingTipsDic != null && !LoadingTipsDic.ContainsKey(tmpData.tips_symbol))
                    LoadingTipsDic.Add(tmpData.tips_symbol, tmpData);
            }

        }
    }
}
