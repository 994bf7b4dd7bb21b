/*
 * Loads the formula table text once at startup, builds it into a tree of NFormula GameObjects
 * under this object, then answers lookups by broadcasting request objects down that tree. Start
 * launches InitFormulaSyn, which waits for the resource manager, reads the text from a downloaded
 * asset bundle or from Resources, and passes it to Create. Create hands parsing to an
 * NFmlDataCreateToken, and a coroutine then builds nodes from its data, parents first.
 * m_SystemState moves through 0, 1, 2 and 3, and IsReady turns true only at 3, after which the
 * token is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

/// <summary>
/// 公式系统
/// </summary>
public class NFormulaSystem : MonoBehaviour
{
    static NFormulaSystem m_Instance;

    public static NFormulaSystem Instance
    {
        get { return m_Instance; }
    }

    /// <summary>
    /// 公式数据传入标识
    /// </summary>
    [SerializeField]
    private int m_SystemState = 0;


    public NFmlDataCreateToken m_DataToken;

    /// <summary>
    /// Holds built nodes keyed by their exact symbol text (Original), such as "sword@2". A data
    /// row's parent string must equal this text to be found here.
    /// </summary>
    private Dictionary<string, NFormula> m_FormulaDict = new Dictionary<string, NFormula>();


	public string m_FilePath;
	public void Start()
	{
        // Instance stays null until this Start has run.
        m_Instance = this;

		m_SystemState = 0;
		StartCoroutine(InitFormulaSyn());
	}


	public IEnumerator InitFormulaSyn()
	{
        //等待检测资源管理器是否存在
		while(NFrame.ResourceManager==null)
		{
			yield return 0;
		}
        //等待资源管理器加载完成
		while(!NFrame.ResourceManager.IsReady)
		{
			yield return 0;
		}

		// If the resource manager lists m_FilePath for download, the text comes from a cached or
		// downloaded asset bundle at the manager's version. Otherwise it is loaded from Resources
		// under the manager's root path.
		if(NFrame.ResourceManager.WebDownloadDic!=null && NFrame.ResourceManager.WebDownloadDic.ContainsKey(m_FilePath))
		{
			Dictionary<string, NWebSetingData> tmpD=NFrame.ResourceManager.WebDownloadDic;

			WWW www = WWW.LoadFromCacheOrDownload(tmpD[m_FilePath].URL, NFrame.ResourceManager.GetVersion);
			yield return www;
			while(!www.isDone)
			{
				yield return 0;
			}
			if(www.isDone && string.IsNullOrEmpty(www.error))
			{
			    TextAsset Text	= www.assetBundle.mainAsset as TextAsset;	
                Create(Text.text);
                // Unload(false) frees the bundle but keeps its loaded assets; the text has already
                // been handed to Create.
                www.assetBundle.Unload(false);
                yield break;
			}
			else
			{
				// A download error falls back to the same Resources load that is used when no
				// download entry exists.
				IEnumerator<ResourceRequest> IENR = LocalRead(NFrame.ResourceManager.GetRootPath + m_FilePath);
				while(IENR.MoveNext())
				{
				    yield return 0;
				}
				{
				    // LocalRead's last yield is the finished request, read here through Current
				    // after the loop stops.
				    TextAsset Text	= IENR.Current.asset as TextAsset;	
                    Create(Text.text);
				}
				yield break;
			}
		}
		IEnumerator<ResourceRequest> localIt =LocalRead(NFrame.ResourceManager.GetRootPath + m_FilePath);
		while(localIt.MoveNext())
		{
		    yield return 0;
		}
		{
			TextAsset Text	= localIt.Current.asset as TextAsset;	
            Create(Text.text);
		}
		
		yield return 0;
		
	}
	
	
	public IEnumerator<ResourceRequest> LocalRead(string Path)
	{	
		ResourceRequest quset	= Resources.LoadAsync(Path);
		// Yields null each frame until the load finishes, then yields the request itself once so
		// the caller can take its asset.
		while(!quset.isDone)
		{
		    yield return null;
		}
			
		yield return quset;
	}
	

	/// <summary>
	/// True only at state 3, after the whole tree is built and the parse token removed.
	/// </summary>
	public bool IsReady
	{
	    get
	    {
	        // 公式树创建完毕
	        return m_SystemState > 2;
	    }
	}

	public void Create( string _String)
	{
        // Any state above 0 means a build has started, so only the first text passed in is used
        // and later calls are ignored.
        if (m_SystemState > 0)
            return;

        if (m_DataToken == null)
        {
            // If none was assigned, the token is added to this same GameObject, where its Update
            // does the parsing.
            m_DataToken = gameObject.AddComponent<NFmlDataCreateToken>();
        }

        m_DataToken.InitData(_String);
        Create();
    }

    public void Create()
    {
        // Can also be called directly once m_DataToken holds data. It does nothing without a token
        // or after a build has started.
        if (m_SystemState > 0 || m_DataToken == null)
            return;

        m_SystemState = 1;
        StartCoroutine(__CreateFormulaTree());
    }

    IEnumerator __CreateFormulaTree()
    {
		// Waits one frame first, then waits until the token has parsed every row.
		yield return null;
		
        while(!m_DataToken.IsFinish)
        {
            yield return null;
        }

        m_SystemState = 2;
        foreach (NFormulaData token1 in m_DataToken.Data.Values)
        {
            if (token1 == null)
            {
                continue;
            }

            // Rows already marked created were built earlier as another row's parent, so they are
            // skipped.
            if (token1.m_Createded)
            {
                continue;
            }

            // Each formula's iterator is drained one step per frame, so the build spans at least
            // one frame per formula.
            IEnumerator tmpIt = CreateAFormula(token1);
            while (tmpIt.MoveNext())
            {
                yield return null;
            }

        }
		yield return null;

        // State 3 makes IsReady true. The parse token is then destroyed and cleared, so its data
        // is no longer reachable from here.
        m_SystemState = 3;

        // 清理缓存数据
        Destroy(m_DataToken);
        m_DataToken = null;
    }

    IEnumerator CreateAFormula(NFormulaData _Data)
    {
        NFormula NewFormula = null;
        // An empty parent or "0" makes a root placed directly under this object, with no m_Parent.
        if (string.IsNullOrEmpty(_Data.parent) || _Data.parent == "0")
        {
            NewFormula = NFormula.CreateFormula(_Data);
            NewFormula.transform.SetParent(transform);
        }
        else
        {
            NFormula Root = null;
            // If the parent is already built, the new node is attached under it.
            if (m_FormulaDict.TryGetValue(_Data.parent, out Root))
            {
                // 建立子节点
                NewFormula = NFormula.CreateFormula(_Data);
                Root.AddChild(NewFormula);
            }
            else
            {
                NFormulaData RootData = m_DataToken.FindData(_Data.parent);
                // If the parent is named but absent from the data, an empty placeholder node
                // carrying only the parent's symbol becomes a root, and the new node hangs under
                // it. The placeholder is not added to m_FormulaDict.
                if (RootData == null)
                {
                    // 没有父节点数据，则建立空公式
                    GameObject EmptyFormlaGO = new GameObject(_Data.parent);
                    Root = EmptyFormlaGO.AddComponent<NFormula>();
                    Root.m_Symbol = new FmlSymbol(_Data.parent);
                    Root.transform.SetParent(transform);

                    NewFormula = NFormula.CreateFormula(_Data);
                    Root.AddChild(NewFormula);
                }
                else
                {
                    // 创建父节点公式
                    IEnumerator it = CreateAFormula(RootData);
                    // If the parent is in the data but not built yet, it is built first,
                    // recursively up the chain, and then looked up again. If it still is not
                    // found, no node is made for this row.
                    while (it.MoveNext())
                    {
                        yield return null;
                    }

                    if (m_FormulaDict.TryGetValue(_Data.parent, out Root))
                    {
                        NewFormula = NFormula.CreateFormula(_Data);
                        Root.AddChild(NewFormula);
                    }
                }
            }
        }

        // One more frame passes before the node is registered by its symbol text. The row is then
        // marked created, which stops the outer loop from building it twice.
        yield return null;
        if (NewFormula != null)
            m_FormulaDict.Add(NewFormula.m_Symbol.Original, NewFormula);
        _Data.m_Createded = true;
    }

    /// <summary>
    /// 查找公式
    /// </summary>
    /// <param name="_Symbol"></param>
    /// <param name="_Level"></param>
    /// <returns></returns>
    public NFormula FindFormula(string _Symbol, int _Level = -1)
    {
        // The defaults ask for level -1, parent "ALL" and an empty type, and the first node that
        // answers is returned.
        return FindFormula(_Symbol, _Level, NFormula.m_AllParent, string.Empty);
    }

    /// <summary>
    /// 查找公式
    /// </summary>
    /// <param name="_Symbol"></param>
    /// <param name="_Level"></param>
    /// <param name="_Type"></param>
    /// <returns></returns>
    public NFormula FindFormula(string _Symbol, int _Level, string _Parent, string _Type)
    {
        NFormulaRequire Require = new NFormulaRequire(_Symbol, _Level, _Parent, _Type, 1);
        // BroadcastMessage calls OnRequireFormula on this object and its active descendants, which
        // are the built formula nodes. The first collected result is returned, or null if nothing
        // matched.
        this.gameObject.BroadcastMessage("OnRequireFormula", Require, SendMessageOptions.DontRequireReceiver);
        if (Require.m_Result.Count < 1)
        {
            return null;
        }

        return Require.m_Result[0];
    }

    /// <summary>
    /// 查找公式
    /// </summary>
    /// <param name="_Symbol">公式标识</param>
    /// <param name="_Level">公式制造等级需求</param>
    /// <param name="_Parent">父公式需求</param>
    /// <param name="_Type">公式类型</param>
    /// <returns>满足需求的公式数组</returns>
    public NFormula[] FindFormulas(string _Symbol, int _Level, string _Parent, string _Type)
    {
        // Uses the same broadcast, but without the extra count argument, and returns every node
        // that matched.
        NFormulaRequire Require = new NFormulaRequire(_Symbol, _Level, _Parent, _Type);
        this.gameObject.BroadcastMessage("OnRequireFormula", Require, SendMessageOptions.DontRequireReceiver);

        return Require.m_Result.ToArray();
    }


    /// <summary>
    /// 查找当前已有的所有公式
    /// </summary>
    /// <param name="_SaveDate">当前玩家数据中的所有公式</param>
    /// <param name="_Parent">父公式</param>
    /// <param name="_Type">公式类型</param>
    /// <returns></returns>
    public NFormula[] FindCurrentFormulas(List<KeyValuePair<string, int>> _SaveDate, string _Parent, string _Type)
    {
        NFormulaRequireWithSave Require = new NFormulaRequireWithSave(_SaveDate, _Parent, _Type);
        // Asks each node whether it appears in the given save list; nodes also filter by type.
        this.gameObject.BroadcastMessage("OnRequireCurrentFormulas", Require, SendMessageOptions.DontRequireReceiver);

        return Require.m_Result.ToArray();
    }

    /// <summary>
    /// 查找当前已有的所有公式
    /// </summary>
    /// <param name="_SaveDate">当前玩家数据中的所有公式</param>
    /// <param name="_Parent">父公式</param>
    /// <param name="_Type">公式类型</param>
    /// <returns></returns>
    public NFormula[] FindCurrentFormulas(NFormula[] _SaveDate, string _Parent, string _Type)
    {
        NFormulaRequireWithSave Require = new NFormulaRequireWithSave(_SaveDate, _Parent, _Type);
        // Same as the list overload, but the saved formulas are given as an array of nodes.
        this.gameObject.BroadcastMessage("OnRequireCurrentFormulas", Require, SendMessageOptions.DontRequireReceiver);

        return Require.m_Result.ToArray();
    }
}
