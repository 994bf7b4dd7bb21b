using UnityEngine;
using System.Collections.Generic;

public class CZ_Main : MonoBehaviour {
    List<string> test;
	// Use this for initialization
	void Awake () {
        test = new List<string>();
    }

    void Start()
    {
        test.Add("a");
        test.Add("b");
        // Insert at 0 puts "c" first, so the log reads c, a, b.
        test.Insert(0, "c");

        foreach (var item in test)
        {
            Debug.Log("=======item: " + item);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
