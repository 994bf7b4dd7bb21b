/*
 * Caches prefabs loaded from Resources in three integer-keyed dictionaries: unit prefabs, props
 * and drops. ReadRoundDataLocal loads a text asset, splits it into lines and steps DataCreat one
 * frame per step. It then reports success or failure through the callback. CreatPrefabLocal takes
 * one record and loads each of its three paths only when that ID is not cached yet. The base
 * GetHatchConfig, ReadRoundDataNet, DataCreat and CreatPrefabNet do no work beyond yielding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SELSATIX;

public class NRoundeDataUtil : MonoBehaviour
{
    /// <summary>
    /// 读取完成回调
    /// </summary>
    /// <param name="Succeed"></param>
    public delegate void ReadDataFinishCallBack(bool Succeed);

    /// <summary>
    /// 预置数据的结构
    /// </summary>
    public class RoundDataBase
    {
        public int DataID;
        public string DataPath;
        public GameObject DataPrefab;
    }

    /// <summary>
    /// 记录预置信息的数组
    /// </summary>
    public Dictionary<int, RoundDataBase> PrefabDic = new Dictionary<int, RoundDataBase>();
    /// <summary>
    /// DropDic and PropDic are read by NRoundUnitHatch when attaching drop and prop prefabs to a
    /// spawned unit.
    /// </summary>
    public Dictionary<int, RoundDataBase> DropDic = new Dictionary<int, RoundDataBase>();
    public Dictionary<int, RoundDataBase> PropDic = new Dictionary<int, RoundDataBase>();

    //局外部可读属性
    /// <summary>
    /// 获取当前关卡的生成配置
    /// </summary>
    /// <param name="Config">重生配置文件</param>
    /// <param name="RoundIndex">关卡ID</param>
    /// <param name="_Index">传送门ID</param>
    public virtual void GetHatchConfig(ref NRoundHatchDifficultConfig Config, int RoundIndex, int _Index)
    {

    }

    
    /// <summary>
    /// 读取本地配置对应的词条
    /// </summary>
    /// <param name="Path"></param>
    /// <param name="CallBack"></param>
    /// <returns></returns>
    public virtual IEnumerator ReadRoundDataLocal(string Path, ReadDataFinishCallBack CallBack)
    {
        ResourceRequest Reaquset = Resources.LoadAsync<TextAsset>(Path);

        // Polls once per frame until the asynchronous load ends.
        while (!Reaquset.isDone)
        {
            yield return 0;
        }
        if (Reaquset.isDone && Reaquset.asset != null)
        {
            TextAsset textFile = Reaquset.asset as TextAsset;
            NLTextFile _File = new NLTextFile(textFile.text, '\n');
            IEnumerator IEN = DataCreat(_File);

            // DataCreat is advanced by hand, one frame per MoveNext, so the callback fires only
            // after it has run to its end.
            while (IEN.MoveNext())
            {
                yield return 0;
            }
            if (CallBack != null)
            {
                CallBack(true);
            }
        }
        else
        {
            // A path with no loadable text asset leaves asset null, so the callback receives
            // false.
            if (CallBack != null)
            {
                CallBack(false);
            }
        }

        yield return 0;
    }

    /// <summary>
    /// 读取网络上的配置表
    /// </summary>
    /// <param name="Address"></param>
    public virtual IEnumerator ReadRoundDataNet(string Address, ReadDataFinishCallBack CallBack)
    {
        yield return 0;
    }
    /// <summary>
    /// 将配置表缓存
    /// </summary>
    /// <param name="_File">配置表文件</param>
    protected virtual IEnumerator DataCreat(NLTextFile _File)
    {
        int NodeCount = 0;
        int MaxNode = _File.Lines.Count;
        yield return 0;
    }
    /// <summary>
    /// 读取信息生成预置体缓存
    /// </summary>
    /// <param name="_Data"></param>
    /// <returns></returns>
    public virtual IEnumerator CreatPrefabLocal(NLIni _Data)
    {
        if (_Data == null)
        {
            yield break;
        }

        int ID = 0;
        string Path = string.Empty;

        //怪物
        ID = _Data["modid"].AsInt;
        Path = _Data["modpath"].AsString;
        // Duplicate IDs are skipped: with two records holding modid 3, only the first path is
        // loaded. A failed load adds nothing, so a later record with that ID tries again.
        if (PrefabDic != null && !PrefabDic.ContainsKey(ID))
        {
            ResourceRequest requst = Resources.LoadAsync(Path);

            while (!requst.isDone)
            {
                yield return 0;
            }
            if (requst.isDone && requst.asset != null)
            {
                RoundDataBase TmpData = new RoundDataBase();
                TmpData.DataID = ID;
                TmpData.DataPath = Path;
                // If the asset is not a GameObject, the entry is still added with a null
                // DataPrefab.
                TmpData.DataPrefab = requst.asset as GameObject;
                PrefabDic.Add(ID, TmpData);
            }
        }

        //道具
        ID = _Data["propid"].AsInt;
        Path = _Data["proppath"].AsString;
        // Same first-wins rule as the unit prefabs, applied to props.
        if (PropDic != null && !PropDic.ContainsKey(ID))
        {
            ResourceRequest requst = Resources.LoadAsync(Path);

            while (!requst.isDone)
            {
                yield return 0;
            }
            if (requst.isDone && requst.asset != null)
            {
                RoundDataBase TmpData = new RoundDataBase();
                TmpData.DataID = ID;
                TmpData.DataPath = Path;
                TmpData.DataPrefab = requst.asset as GameObject;
                PropDic.Add(ID, TmpData);
            }
        }

        //掉落物
        ID = _Data["dropid"].AsInt;
        Path = _Data["droppath"].AsString;
        // Same first-wins rule, applied to drops.
        if (DropDic != null && !DropDic.ContainsKey(ID))
        {
            ResourceRequest requst = Resources.LoadAsync(Path);

            while (!requst.isDone)
            {
                yield return 0;
            }
            if (requst.isDone && requst.asset != null)
            {
                RoundDataBase TmpData = new RoundDataBase();
                TmpData.DataID = ID;
                TmpData.DataPath = Path;
                TmpData.DataPrefab = requst.asset as GameObject;
                DropDic.Add(ID, TmpData);
            }
        }
        yield return 0;
    }

    /// <summary>
    /// 读取信息生成预置体缓存
    /// </summary>
    /// <param name="_Data"></param>
    /// <returns></returns>
    public virtual IEnumerator CreatPrefabNet(NLIni _Data)
    {
        yield return 0;
    }
}
