using UnityEngine;

/// <summary>
/// Holds no logic.
/// </summary>
public class TP_RaidBattle_DataManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
