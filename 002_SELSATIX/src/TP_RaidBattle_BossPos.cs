/*
 * Holds the boss unit and the BH key used to look up its props.
 */
using UnityEngine;

public class TP_RaidBattle_BossPos : MonoBehaviour
{
    public NUnit m_Boss;
    public string BH;
}
