using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Key 9 fetches the max DPS record; the result is not used.
/// </summary>
public class TTest_DamRecordList : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Alpha9))
        {
            List<KeyValuePair<string, float>> _recode = TP_RaidBattle_DataCollector.GetMaxDPSRecode();
        }
    }
}
