/*
 * Gathers raid damage statistics behind static wrappers that forward to the instance last set in
 * Awake and otherwise do nothing or return 0 or null. While enabled between StartBattle and
 * EndBattle, FixedUpdate samples the change in the group damage total about every 0.1 s into a
 * rolling window that GetGroupDPS averages. Damage records go into a capped list searched for
 * killing blows, and hero damage is summed per unit name for a sorted ranking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TP_RaidBattle_DataCollector : MonoBehaviour
{
    private const int MAXRECORD = 300;
    private static TP_RaidBattle_DataCollector mInstance;

    [System.Serializable]
    public class BattleRecord
    {
        public string m_SenderName = string.Empty;
        public string m_ReceiverName = string.Empty;
        public NAType m_DamageType;
        public float m_Value;
        public bool m_IsDeadly;
    }

    float mGroupDamage = 0;
    float mLastDamage = 0;
    [SerializeField]
    float mBattleStartTime = 0;
    float m_DPSTimer = 0;
    float m_DPS = 0;
    /// <summary>
    /// Holds at most the 30 latest per-interval samples, about 3 s of history.
    /// </summary>
    Queue<float> m_DPSSum = new Queue<float>();
    List<BattleRecord> m_BattleRecord = new List<BattleRecord>();

    Dictionary<string, float> m_UnitsDamageDataSum = new Dictionary<string, float>();

    void Awake()
    {
        mInstance = this;
    }

    public static void StartBattle()
    {
        if (mInstance != null)
        {
            mInstance.__StartBattle();
        }
    }

    void __StartBattle()
    {
        enabled = true;
        m_DPS = 0;
        mGroupDamage = 0;
        mLastDamage = 0;
        // The sample window, the records and the per-unit totals are not reset here, so they carry
        // over into the next battle.
        mBattleStartTime = Time.time;
    }

    public static void EndBattle()
    {
        if (mInstance != null)
        {
            mInstance.__EndBattle();
        }
    }

    void __EndBattle()
    {
        enabled = false;
    }

    void FixedUpdate()
    {
        // m_DPSTimer starts at 0, so the first step past 0.1 s takes a sample; each sample is the
        // change in the damage total since the previous one.
        if (Time.time - m_DPSTimer > 0.1f)
        {
            float _dps = mGroupDamage - mLastDamage;
            m_DPS = _dps;
            m_DPSTimer = Time.time;
            mLastDamage = mGroupDamage;
            m_DPSSum.Enqueue(m_DPS);
            if (m_DPSSum.Count > 30)
                m_DPSSum.Dequeue();
        }
    }

    public static float GetGroupDPS()
    {
        if (mInstance != null)
        {
            return mInstance.__GetGroupDPS();
        }
        return 0;
    }

    float __GetGroupDPS()
    {
        float ret = 0;
        foreach (float a in m_DPSSum)
            ret += a;
        // Divides by 0.1 s per sample: 30 samples summing 600 give 600 / 3 = 200 per second. With
        // no samples this is 0 / 0, which yields NaN.
        return ret / (m_DPSSum.Count * 0.1f);
    }

    public static void AddGroupDamage(float _Damage)
    {
        if (mInstance != null)
        {
            mInstance.__AddGroupDamage(_Damage);
        }
    }

    void __AddGroupDamage(float _Damage)
    {
        mGroupDamage -= _Damage;
    }

    public static void AddDamageRecord( int _SkillType, float _Damage, NUnit _Sender, NUnit _Receiver)
    {
        if (mInstance != null)
        {
            mInstance.__AddDamageRecord((NAType)_SkillType, _Damage, _Sender, _Receiver);
        }
    }

    void __AddDamageRecord(NAType _SkillType, float _Damage, NUnit _Sender, NUnit _Receiver)
    {
        if (m_BattleRecord == null)
            m_BattleRecord = new List<BattleRecord>();
        BattleRecord br = new BattleRecord();
        br.m_DamageType = _SkillType;
        br.m_ReceiverName = _Receiver.m_UnitName;
        br.m_SenderName = _Sender.m_UnitName;
        br.m_Value = _Damage;
        // m_IsDeadly is read from the receiver's life state at the moment of recording; sender and
        // receiver must be non-null.
        br.m_IsDeadly = _Receiver.Attribute.LifeState == NCLifeState.lsDead;
        m_BattleRecord.Add(br);
        if (_Sender.m_Camp==NUCamp.CAMPTYPE.ciHero)
            AddUnitDamData(_Sender.m_UnitName, _Damage);
        // Drops the oldest record once the list passes MAXRECORD, keeping at most 300.
        if (m_BattleRecord.Count > MAXRECORD)
            m_BattleRecord.RemoveAt(0);
    }

    void AddUnitDamData(string _UnitName,float _Damage)
    {
        if (m_UnitsDamageDataSum == null)
            m_UnitsDamageDataSum = new Dictionary<string, float>();
        if (!m_UnitsDamageDataSum.ContainsKey(_UnitName))
            m_UnitsDamageDataSum.Add(_UnitName, 0);
        m_UnitsDamageDataSum[_UnitName] += _Damage;
    }

    public static BattleRecord GetDeadlyRecord(string _Name)
    {
        if (mInstance != null)
        {
            return mInstance.__GetDeadlyRecord(_Name);
        }
        return null;
    }

    BattleRecord __GetDeadlyRecord(string _Name)
    {
        if (string.IsNullOrEmpty(_Name))
            return null;
        if (m_BattleRecord == null || m_BattleRecord.Count < 1)
            return null;
        // Searches newest first, so the latest deadly record for that receiver is returned.
        for (int i = m_BattleRecord.Count - 1; i >= 0; i--)
        {
            
                if (m_BattleRecord[i] != null && m_BattleRecord[i].m_ReceiverName == _Name && m_BattleRecord[i].m_IsDeadly)
                    return m_BattleRecord[i];
        }
        return null;
    }

    public static List<KeyValuePair<string, float>> GetMaxDPSRecode()
    {
        if (mInstance != null)
        {
            return mInstance.__GetMaxDPSRecode();
        }
        return null;
    }

    List<KeyValuePair<string, float>> __GetMaxDPSRecode()
    {
        List<KeyValuePair<string, float>> ret = new List<KeyValuePair<string, float>>();

        foreach (KeyValuePair<string,float> pair in m_UnitsDamageDataSum)
        {
            if (string.IsNullOrEmpty(pair.Key))
                continue;
            // Insertion sort into descending order: the values 5, 9, 7 build [5], then [9,5], then
            // [9,7,5]. A value not above any entry is appended, and ties go after existing equals;
            // entries with empty names are skipped.
            if (ret.Count < 1)
                ret.Add(pair);
            else
            {
                int i = 0, imax = ret.Count;
                for (; i < imax; i++)
                {
                    if (pair.Value > ret[i].Value)
                    {
                        ret.Insert(i, pair);
                        break;
                    }
                    else if (i == imax - 1)
                        ret.Add(pair);
                }
            }
        }
        return ret;
    }
}
