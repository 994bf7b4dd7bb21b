/*
 * On Start it runs a coroutine that only yields once; MonsterResPath is not read here.
 */
using UnityEngine;
using System.Collections;

public class NMonsterResDynamicLoader : MonoBehaviour {
    public string MonsterResPath;

	// Use this for initialization
	void Start () 
    {
        // Launched as a Unity coroutine, so the yield in ReadData waits one frame.
        StartCoroutine(ReadData());
	}

    private IEnumerator ReadData()
    {
        yield return 0;
    }
}
