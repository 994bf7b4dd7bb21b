/*
 * Marks one raid slot. InitPos spawns its member from the model, aims it at the boss, attaches the
 * member behaviour, marks the leader with a sign and announces the unit with its PosIndex; RaidCmd
 * later forwards commands to that unit.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class TP_RaidBattle_RaidPos : MonoBehaviour
{
    public enum RaidPosType
    {
        Tank = 0,
        DPS_Meel = 1,
        DPS_Range = 2,
        Healer = 3,
    }
    public RaidPosType m_Type;

    public int PosIndex = 1;
    public float Delay;
    public bool Leader;
    [HideInInspector]
    public NUnit mUnit;

    [SerializeField]
    private NUnit Mod;
    public string BH;

    /// <summary>
    /// _Member is unused. _Boss may be null. Nothing happens without a model, and then mUnit
    /// keeps its previous value.
    /// </summary>
    public void InitPos(NUnit _Member, NUnit _Boss, string AttributeData)
    {
        if (Mod != null)
        {
            // Each call spawns a new unit and replaces the mUnit reference.
            mUnit = (NUnit)Instantiate(Mod);
            mUnit.InitAttribute(AttributeData, string.Empty, 0);
            mUnit.transform.parent = transform;
            mUnit.transform.localPosition = Vector3.zero;
            mUnit.Target = _Boss != null ? _Boss.gameObject : null;
            mUnit.gameObject.SetActive(true);
            TP_RaidBattle_RaidMenberBehaviour tpRM = mUnit.gameObject.GetComponent<TP_RaidBattle_RaidMenberBehaviour>();
            // The behaviour is added only when the model lacks one, so a prefab's own settings are
            // kept.
            if (tpRM == null)
                tpRM = mUnit.gameObject.AddComponent<TP_RaidBattle_RaidMenberBehaviour>();
            tpRM.Init(mUnit, transform);
            if (Leader)
            {
                mUnit.isMaster = true;
                if (TP_RaidBattle_BattleManager.Instance != null && TP_RaidBattle_BattleManager.Instance.m_LeaderSign != null)
                {
                    GameObject LS = Instantiate(TP_RaidBattle_BattleManager.Instance.m_LeaderSign) as GameObject;
                    Transform pos = mUnit.Mount[TP_RaidBattle_BattleManager.Instance.m_LeaderSignMont];
                    // Without that mount the sign stays unparented where it was instantiated.
                    if (pos != null)
                    {
                        LS.transform.SetParent(pos);
                        LS.transform.localPosition = Vector3.zero;
                        LS.transform.localRotation = Quaternion.identity;
                        LS.transform.localScale = Vector3.one;
                    }
                }
            }
		
            NFrame.MessagePool.Add(11101, string.Empty, "NO_ALL", PosIndex, 0, mUnit);
        }
    }

    public void RaidCmd(string _cmd)
    {
        if (mUnit == null)
            return;

        // Delivered by name to OnRaidCmd on the unit's object; a missing receiver is accepted.
        mUnit.SendMessage("OnRaidCmd", _cmd, SendMessageOptions.DontRequireReceiver);
    }
}
