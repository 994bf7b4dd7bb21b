/*
 * Spawns the raid member prefabs under this object one per frame and sets InitFinish once all are
 * placed.
 */
using UnityEngine;
using System.Collections;

public class TP_RaidBattle_BattleRaidMembersManager : MonoBehaviour
{
    public NUnit[] UnitMods;
    public bool InitFinish;
    NUnit[] mUnits;
    public void InitRaid()
    {
        if (UnitMods == null || UnitMods.Length < 1)
            return;
        InitFinish = false;
        StartCoroutine(CreateUnits());
    }

    IEnumerator CreateUnits()
    {
        mUnits = new NUnit[UnitMods.Length];
        int i = 0, imax = UnitMods.Length;
        for (; i < imax; i++)
        {
            // A null prefab leaves a null slot, so mUnits keeps the same indices as UnitMods.
            if (UnitMods[i]==null)
                continue;
            NUnit temp = Instantiate<NUnit>(UnitMods[i]);
            temp.transform.SetParent(transform);
            mUnits[i] = temp;
            temp.transform.localPosition = Vector3.zero;
            yield return null;
        }
        yield return null;
        InitFinish = true;
    }

    public NUnit[] GetUnits()
    {
        // This is null before InitRaid runs, and partly filled while InitFinish is false.
        return mUnits;
    }
}
