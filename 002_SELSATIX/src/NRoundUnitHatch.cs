/*
 * Spawns one configured unit at this transform's position for a round. PreLoadHatch runs first.
 * After 0.1s it picks a weighted-random config entry, books that entry's prefab with the round
 * manager and sets m_CouldHatch. InitUnit then starts HatchRuning, which waits m_Delay and fetches
 * the booked prefab. It instantiates the unit under this transform, registers it, tells the round
 * and sends the target. It then attaches prop and drop prefabs and adds the born effect. InitUnit
 * does nothing unless PreLoadHatch has finished with a non-empty config.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

[AddComponentMenu("EG/Map/UnitHatch")]
public class NRoundUnitHatch : MonoBehaviour
{
    public bool m_CouldHatch = false;
    [SerializeField]
    NRoundHatchDifficultConfig m_UnitConfig;
    public NProbabilityControl Probability;
    public float m_Delay;
    public GameObject EFF_Born;
    private GameObject m_LoadedUnitMod;
    /// <summary>
    /// Set in PreLoadHatch. HatchRuning reuses it for the prefab index and the config passed to
    /// OnInitUnit, so both refer to the same entry.
    /// </summary>
    private int m_SelectIndex = 0;

    public Transform TestTarger;
    public bool IsRoundPoint = true;

    public IEnumerator PreLoadHatch(NRound Round, int _Index)
    {
        yield return new WaitForSeconds(0.1f);

        if (m_UnitConfig.m_UnitConfig.Count > 0)
        {
            m_CouldHatch = true;
            // The returned index is used on m_UnitConfig, so m_UnitRate entries line up with that
            // list by position.
            m_SelectIndex = NProbabilityControl.RandIndex(m_UnitConfig.m_UnitRate);
            Round.Manager.BookPrefab(m_UnitConfig.m_UnitConfig[m_SelectIndex].UnitPrefaIndex);
        }
        else
        {
            m_CouldHatch = false;
        }
    }

    public void InitUnit(NRound Round)
    {
        if (m_CouldHatch)
        {
            StartCoroutine(HatchRuning(Round));
        }
    }

    IEnumerator HatchRuning(NRound Owner)
    {
        if (Owner.Manager == null)
            yield break;

        // Delays of 0.01s or less skip this wait. The 0.01s yield below still runs before the unit
        // is created.
        if (m_Delay > 0.01f)
        {
            yield return new WaitForSeconds(m_Delay);
        }

        m_LoadedUnitMod = Owner.Manager.GetUnitPrefab<GameObject>(m_UnitConfig.m_UnitConfig[m_SelectIndex].UnitPrefaIndex);
        // If the manager has no prefab for the booked index, the coroutine ends and no unit
        // appears.
        if (m_LoadedUnitMod == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(0.01f);

        GameObject unit = Instantiate(m_LoadedUnitMod) as GameObject;
        if (unit == null)
        {
            yield break;
        }
        else
        {
            if (!unit.gameObject.activeInHierarchy)
            {
                unit.gameObject.SetActive(true);
            }
        }

        unit.transform.SetParent(transform);
        unit.transform.localRotation = Quaternion.identity;

        RegisterUnit(Owner, unit);
        unit.transform.position = transform.position;
        Owner.OnUnitHatch(unit, IsRoundPoint);
        // The target comes from the round's TestTarger, not this component's field.
        // DontRequireReceiver keeps units without SetTarget from raising an error.
        unit.SendMessage("SetTarget", Owner.TestTarger, SendMessageOptions.DontRequireReceiver);
        // Sent to this spawn point's own components, with the new unit as the argument.
        SendMessage("RequestUnitEventSet", unit, SendMessageOptions.DontRequireReceiver);
        OnInitUnit(unit, Owner, m_UnitConfig.m_UnitConfig[m_SelectIndex]);

        // Yielding a plain number resumes on the next frame, so the born effect appears one frame
        // after the unit.
        yield return 0.5f;

        if (EFF_Born != null)
        {
            GameObject SP = (GameObject)Instantiate(EFF_Born);
            SP.transform.parent = transform;
            SP.transform.position = transform.position;
            SP.transform.localRotation = transform.localRotation;
        }

        yield return 0.5f;
    }

    /// <summary>
    /// 这里是画出Gizmos
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawCube(transform.position, Vector3.one / 4);
    }

    /// <summary>
    /// 初始化TESTUNIT
    /// </summary>
    /// <param name="_Unit"></param>
    /// <param name="Owner"></param>
    /// <param name="_Config"></param>
    protected virtual void OnInitUnit(GameObject _Unit, NRound Owner, NRoundHatchUnitConfig _Config)
    {
        //初始化Unit的属性
        InitUnitProperty(_Unit, Owner, _Config);

        //初始化Unit的掉落
        InitUnitDropOut(_Unit, Owner, _Config);
    }
    /// <summary>
    /// 初始化UNIT的属性
    /// </summary>
    /// <param name="_Unit"></param>
    /// <param name="Owner"></param>
    /// <param name="_Config"></param>
    protected void InitUnitProperty(GameObject _Unit, NRound Owner, NRoundHatchUnitConfig _Config)
    {
        if (_Unit == null || _Config == null)
        {
            return;
        }

        // PropDic is filled by NRoundeDataUtil.CreatPrefabLocal. An index not in it means no prop
        // is attached.
        if (Owner.Manager.DataUtil.PropDic != null && Owner.Manager.DataUtil.PropDic.ContainsKey(_Config.UnitPropretyIndex))
        {
            //从缓存中取Prop相关的配置
            Transform Prop = (Instantiate(Owner.Manager.DataUtil.PropDic[_Config.UnitPropretyIndex].DataPrefab) as GameObject).transform;
            // The prop is reset to an identity local transform so it sits at the unit's origin
            // before InitProp is sent.
            Prop.SetParent(_Unit.transform);
            Prop.localPosition = Vector3.zero;
            Prop.localRotation = Quaternion.identity;
            Prop.localScale = Vector3.one;
            _Unit.SendMessage("InitProp", SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// 初始化unit的掉落
    /// </summary>
    /// <param name="_Unit"></param>
    /// <param name="Owner"></param>
    /// <param name="_Config"></param>
    protected void InitUnitDropOut(GameObject _Unit, NRound Owner, NRoundHatchUnitConfig _Config)
    {
        if (_Unit == null || _Config == null)
        {
            return;
        }

        if (Owner.Manager.DataUtil.DropDic != null && Owner.Manager.DataUtil.DropDic.ContainsKey(_Config.UnitDropIndex))
        {
            Transform DropTran = (Instantiate(Owner.Manager.DataUtil.DropDic[_Config.UnitDropIndex].DataPrefab) as GameObject).transform;
            if (DropTran != null)
            {
                DropTran.SetParent(_Unit.transform);
                DropTran.localPosition = Vector3.zero;
                DropTran.localRotation = Quaternion.identity;
                DropTran.localScale = Vector3.one;
                _Unit.SendMessage("InitDrop", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    /// <summary>
    /// Virtual. The base adds the unit to the manager's RoundInterface only when one exists.
    /// </summary>
    protected virtual void RegisterUnit(NRound Owner,GameObject _Unit)
    {
        if (Owner.Manager.RoundInterface != null)
        {
            Owner.Manager.RoundInterface.AddUnit(_Unit, true);
        }
    }
    /// <summary>
    /// 重置生成的掉落
    /// </summary>
    /// <param name="DropIndex"></param>
    public void ResetHatchDropOut(int DropIndex)
    {
        // Every non-null entry gets the same drop index, so whichever entry the next hatch picks
        // uses DropIndex.
        foreach (NRoundHatchUnitConfig UnitConfig in m_UnitConfig.m_UnitConfig)
        {
            if (UnitConfig != null)
            {
                UnitConfig.UnitDropIndex = DropIndex;
            }
        }
    }
}
