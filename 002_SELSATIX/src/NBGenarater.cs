/*
 * Spawns unit GameObjects for a battle from a list of monster or hero data entries, each placed at
 * a matching spawn point. NBGenarater is the entry point: each CreateUnits call builds a child
 * "GenToken" object carrying an NBGenataterToken, which does the work over several FixedUpdate
 * steps. The token resolves each entry to a resource path and takes the prefab from the owner's
 * PrefabDic or loads it asynchronously. It then instantiates the prefab under its spawn point and
 * initialises its NBAliving. When all entries are processed the token passes the created objects
 * to the callback and destroys itself, so results always arrive later, never from CreateUnits
 * directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs a data record with its kind: KeyTpye "m" casts Ref to NMonsterData and "h" casts it to
/// NHeroData; any other key produces no unit.
/// </summary>
public class NBGenaraterObject{
    public NData Ref;
    public string KeyTpye;
}

public class NBGenarater : MonoBehaviour 
{
    public NBattle m_Battle;

    /// <summary>
    /// Set in Awake, so Instance returns the NBGenarater that awoke last.
    /// </summary>
    protected static NBGenarater m_Instance;
    
    /// <summary>
    /// Maps a resource path to a prefab and attribute strings; tokens read entries by path and
    /// create the dictionary themselves if it is missing.
    /// </summary>
    public Dictionary<string, UnitBronData> PrefabDic;
    public static NBGenarater Instance
    {
        get { return m_Instance; }
    }

    void Awake()
    {
        m_Instance = this;
        if (PrefabDic == null)
        {
            PrefabDic = new Dictionary<string, UnitBronData>();
        }

    }
    // Use this for initialization
    void Start()
    {
	
    }

    /// <summary>
    /// Does nothing when the data, the spawn points or the callback is null. _Info may be null,
    /// which leaves the token's delay at zero. Returns before any unit exists.
    /// </summary>
    public void CreateUnits(NBGenaraterObject[] _Dates, Transform[] _BronPoints, GenaraterUnitCallBack _CallBack, GenaraterNeedInfo _Info)
    {
        if (_Dates != null && _BronPoints != null && _CallBack != null)
        {
            CreateGenToken(_Dates, _BronPoints, _CallBack ,_Info);
        }
    }

    public void CreateGenToken(NBGenaraterObject[] obj, Transform[] BronPoint, GenaraterUnitCallBack CallBack ,GenaraterNeedInfo _Info)
    {
        // The token object is parented here before AddComponent so that the token's Awake, which
        // runs inside AddComponent, finds this NBGenarater as Owner through GetComponentInParent;
        // Awake also creates the lists that Init then fills.
        GameObject newObj = new GameObject("GenToken");
        newObj.transform.SetParent(transform);
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localRotation = Quaternion.identity;
        newObj.transform.localScale = Vector3.one;
        NBGenataterToken tmpToken = newObj.AddComponent<NBGenataterToken>();
        tmpToken.Init(obj, BronPoint, CallBack,_Info );
        // Only prepares the creation sequence; the token's FixedUpdate advances it.
        tmpToken.CreatUnits();
    }

    /// <summary>
    /// Spawn data for one resource path: the prefab plus the attribute strings handed to
    /// NBAliving.Init.
    /// </summary>
    public class UnitBronData
    {
        public GameObject UnitPrefa;
        public string C_Atrribute;
        public string I_Attribute;
        public UnitBronData()
        {

        }
    }

    
}

public class NBGenataterToken : MonoBehaviour
{
    /// <summary>
    /// The running creation sequence; it stays non-null while work remains and is stepped once per
    /// FixedUpdate.
    /// </summary>
    protected IEnumerator m_Creater;
    protected GenaraterUnitCallBack CallBack;
    protected List<NBGenaraterObject> Datas;
    protected List<Transform> BronPoints;
    public NBGenarater Owner;
    /// <summary>
    /// Set to gtInit in Init, to gtCreating, gtFailed or gtDone per unit, and to gtEnd once all
    /// entries are processed; CreatUnits refuses to start in gtFailed or gtEnd.
    /// </summary>
    public NBGenTokenState CurState;
    protected int haveCreatNum = 0;
    /// <summary>
    /// Every GameObject this token created, in creation order; handed to the callback at the end.
    /// </summary>
    protected List<GameObject> Units;
    protected NBHatchModel CurModel;
    /// <summary>
    /// Forced to zero when the hatch model is hmNone, otherwise copied from GenaraterNeedInfo; it
    /// stays zero when Init gets no info.
    /// </summary>
    protected float DelayTime;// 延迟时间
    public enum NBGenTokenState
    {
        gtNone = 0,
        gtInit,
        gtCreating,
        gtDone,
        gtEnd,
        gtFailed
    }
    /// <summary>
    /// Runs during AddComponent, before Init, so the lists already exist for AddRange; Owner is
    /// found among the parents only if the object was parented first.
    /// </summary>
    void Awake()
    {
        if (Owner == null)
        {
            Owner = GetComponentInParent<NBGenarater>();
        }
        if (Datas == null)
        {
            Datas = new List<NBGenaraterObject>();
        }
        if (BronPoints == null)
        {
            BronPoints = new List<Transform>();
        }
        if (Units == null)
        {
            Units = new List<GameObject>();
        }
        haveCreatNum = 0;
    }

    /// <summary>
    /// Advances creation by one step per fixed update, so each yield in the sequence costs one
    /// physics step. When the sequence ends, the callback receives Units, which may be empty, and
    /// the token destroys its own GameObject, so a token serves one batch only.
    /// </summary>
    public void FixedUpdate()
    {
        if (m_Creater != null && !m_Creater.MoveNext())
        {
            m_Creater = null;
            CallBack(Units);
            GameObject.Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Copies the arrays into the token's own lists, which the random spawn mode later shrinks.
    /// Must run after Awake. A null _Info keeps DelayTime at 0.
    /// </summary>
    public void Init(NBGenaraterObject[] _Data, Transform[] _BronPoint, GenaraterUnitCallBack _CallBack,GenaraterNeedInfo _Info)
    {
        CallBack = _CallBack;
        
        Datas.AddRange(_Data);

        BronPoints.AddRange(_BronPoint);
        CurState = NBGenTokenState.gtInit;

        if(_Info != null)
        {
            CurModel = _Info.m_HatchM;
            if(CurModel == NBHatchModel.hmNone)
            {
                DelayTime = 0;
            }else
            {
                DelayTime = _Info.DelayTime;
            }
            
        }
    }

    /// <summary>
    /// The sequence is created only once; a second call while it runs does nothing.
    /// </summary>
    public void CreatUnits()
    {
        if (CurState == NBGenTokenState.gtFailed || CurState == NBGenTokenState.gtEnd)
        {
            return;
        }
        if (m_Creater == null)
        {
            m_Creater = CreatAllUnits();
        }
    }

    /// <summary>
    /// Random mode (rhmRandomOne) picks a random remaining entry and pairs it with the spawn point
    /// at that index modulo the remaining point count. For example, with 3 entries, 2 points and a
    /// random index of 2, point 0 is used. Every other mode pairs entry i with point i, so 5
    /// entries and 3 points spawn only the first 3. After each unit the sequence waits DelayTime
    /// seconds. gtEnd is set only when the data list started non-empty.
    /// </summary>
    IEnumerator CreatAllUnits()
    {
        if (Datas != null && Datas.Count >0 && BronPoints != null && BronPoints.Count >= 0)
        {
            if(CurModel == NBHatchModel.rhmRandomOne)
            {
                int BronPointsCount = BronPoints.Count;
                while (Datas.Count > 0 && BronPointsCount > 0)
                {
                    int RadomIndex = Random.Range(0, Datas.Count);
                    // The inner sequence is drained step by step, so an async load inside
                    // UnitCreater spans several outer steps.
                    IEnumerator IEN = UnitCreater(Datas[RadomIndex], BronPoints[RadomIndex%BronPointsCount], CallBack);
                    while (IEN.MoveNext())
                    {
                        yield return 0;
                    }
                    // Measured with Time.time, so the wait follows the scaled game clock.
                    float StartTime = Time.time;
                    while(Time.time - StartTime < DelayTime)
                    {
                        yield return 0;
                    }
                    // Each entry is removed only after its spawn and delay, so each data entry is
                    // spawned at most once; entries left when the points run out are dropped.
                    Datas.RemoveAt(RadomIndex);
                    BronPoints.RemoveAt(RadomIndex%BronPointsCount);
                    BronPointsCount--;
                    yield return 0;
                }
            }else
            {
                int BronPointsCount = BronPoints.Count;
                for (int i=0;i < Datas.Count; i++)
                {
                    if (i >= BronPointsCount)
                    {
                        break;
                    }
                    IEnumerator IEN = UnitCreater(Datas[i], BronPoints[i], CallBack);
                    while (IEN.MoveNext())
                    {
                        yield return 0;
                    }
                    float StartTime = Time.time;
                    while (Time.time - StartTime < DelayTime)
                    {
                        yield return 0;
                    }
                }
            }
            CurState = NBGenTokenState.gtEnd;
        }

        yield return 0;
    }

    /// <summary>
    /// Looks up the entry's res_symbol in NResourceManager.ResStaticDic to get a resource path. It
    /// then creates the unit from the cached prefab in Owner.PrefabDic or from an async Resources
    /// load. An unknown KeyTpye, a missing resource entry or a failed load creates nothing and
    /// leaves the state at gtCreating. A null entry, spawn point, stored callback or Owner sets
    /// gtFailed, and the caller still moves on to the next entry.
    /// </summary>
    IEnumerator UnitCreater(NBGenaraterObject _Data, Transform _BronPoint, GenaraterUnitCallBack _CallBack)
    {
        CurState = NBGenTokenState.gtCreating;
        if (_Data == null || _BronPoint == null || CallBack == null || Owner == null)
        {
            CurState = NBGenTokenState.gtFailed;
            yield break;
        }
        if (Owner.PrefabDic == null)
        {
            Owner.PrefabDic = new Dictionary<string, NBGenarater.UnitBronData>();
        }
        NResourceData resData = null;
        if (_Data.KeyTpye == "m")
        {
            NMonsterData mData = (NMonsterData)_Data.Ref;
            // 刷怪
            if (NResourceManager.Instance != null && NResourceManager.Instance.ResStaticDic.ContainsKey(mData.res_symbol))
            {
                resData = NResourceManager.Instance.ResStaticDic[mData.res_symbol];
            }
        }
        else if (_Data.KeyTpye == "h")
        {
            NHeroData HData = (NHeroData)_Data.Ref;
            if (NResourceManager.Instance != null && NResourceManager.Instance.ResStaticDic.ContainsKey(HData.res_symbol))
            {
                resData = NResourceManager.Instance.ResStaticDic[HData.res_symbol];
            }
        }
        if (resData != null)
        {
            NBGenarater.UnitBronData tmpData = null;
            // Both a cached prefab and a fresh load are created under the monster or hero symbol,
            // which is what readers of NBAliving.UnitSymbol look up.
            if (Owner.PrefabDic.ContainsKey(resData.path))
            {
                tmpData = Owner.PrefabDic[resData.path];
                // A cached entry that is null is skipped, and no unit is made.
                if (tmpData != null)
                {
                    Creat(tmpData, _BronPoint, _Data.KeyTpye == "m" ? ((NMonsterData)_Data.Ref).mn_symbol : ((NHeroData)_Data.Ref).hero_symbol);
                }
            }
            else
            {
                // The prefab loaded here is not stored in PrefabDic; the cached branch above finds
                // only entries already in the dictionary.
                ResourceRequest quset = Resources.LoadAsync(resData.path);
                while (!quset.isDone)
                {
                    yield return 0;
                }
                if (quset.isDone && quset.asset != null)
                {
                    tmpData = new NBGenarater.UnitBronData();
                    // The cast expects the asset at the path to be a GameObject.
                    tmpData.UnitPrefa = (GameObject)quset.asset;


                    if (_Data.KeyTpye == "m")
                    {
                        NMonsterData mData = (NMonsterData)_Data.Ref;
                        tmpData.C_Atrribute = mData.c_props;
                        tmpData.I_Attribute = mData.i_props;
                        Creat(tmpData, _BronPoint, mData.mn_symbol);
                    }
                    else if (_Data.KeyTpye == "h")
                    {
                        NHeroData HData = (NHeroData)_Data.Ref;
                        tmpData.C_Atrribute = HData.c_props;
                        tmpData.I_Attribute = HData.i_props;
                        Creat(tmpData, _BronPoint, HData.hero_symbol);
                    }
                }
            }

        }

        yield return 0;
    }

    /// <summary>
    /// Instantiates the prefab under the spawn point with local position, rotation and scale reset,
    /// so it takes the point's pose. The object is activated if inactive and given an NBAliving if
    /// it has none. It is then initialised with the spawn data and symbol and recorded in Units for
    /// the callback.
    /// </summary>
    void Creat(NBGenarater.UnitBronData _Data, Transform _BronPoint, string Sybmol)
    {
        GameObject tmpObj = (GameObject)GameObject.Instantiate(_Data.UnitPrefa);
        tmpObj.transform.SetParent(_BronPoint);
        tmpObj.transform.localPosition = Vector3.zero;
        tmpObj.transform.localRotation = Quaternion.identity;
        tmpObj.transform.localScale = Vector3.one;
        CurState = NBGenTokenState.gtDone;
        NBAliving tmpAliving = null;
        if (!tmpObj.gameObject.activeInHierarchy)
        {
            tmpObj.gameObject.SetActive(true);
        }
        tmpAliving = tmpObj.gameObject.GetComponent<NBAliving>();
        if (tmpAliving == null)
        {
            tmpAliving = tmpObj.gameObject.AddComponent<NBAliving>();
        }
        tmpAliving.Init(_Data,Sybmol);
        Units.Add(tmpObj);
    }

    
}
