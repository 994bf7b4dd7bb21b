/*
 * Logs serialized values and a layer lookup at start; the logged a is the inspector's saved value
 * when one exists, not the initializer.
 */
using UnityEngine;
using System.Collections.Generic;

public class CZ_SerializeTest : MonoBehaviour {

    public int a = 3;

    [SerializeField]
    private int test_a = 2;


    [SerializeField]
    [HideInInspector]
    public List<NAType> m_Types = new List<NAType>();

    // Use this for initialization
    void Start () {
        Debug.Log("-----a: " + a);
        Debug.Log("2566<<2: " + 2566 * 4 + " =====2566*4: " + 2566 * 4);

        Debug.Log("-----layerName: " + LayerMask.NameToLayer("TransparentFX"));
    }

    // Update is called once per frame
    void Update () {
	
	}

    private void OnGUI()
    {
        
    }
}
