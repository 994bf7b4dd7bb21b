/*
 * Once Start runs, a coroutine waits three seconds and then reads NFrame.Account.m_CurData into a
 * local.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using System.Collections;

public class SaveDataTest : MonoBehaviour {

    public SaveDataTest()
    {
    
    }
	void Start () {
        StartCoroutine(OutputSaveDataInfo(3f));
	}

    IEnumerator OutputSaveDataInfo(float time)
    {
        yield return new WaitForSeconds(time);
        NAccount.AccountData m_CurData = NFrame.Account.m_CurData;
    }

    void Update () {
	
	}
}
