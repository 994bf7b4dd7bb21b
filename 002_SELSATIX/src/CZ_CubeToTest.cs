/*
 * Logs, as errors, the collision enter, stay and exit and the trigger enter and exit callbacks
 * this object receives; trigger stay and the per-frame hooks do nothing.
 */
using UnityEngine;

public class CZ_CubeToTest : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Unity sends collision callbacks only when at least one side has a non-kinematic Rigidbody.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        Debug.LogError("OnCollisionEnter-------CZ_CubeToTest--------" + collision.gameObject.name);
    }
    private void OnCollisionStay(Collision collision)
    {
        Debug.LogError("OnCollisionStay-------CZ_CubeToTest--------" + collision.gameObject.name);
    }
    private void OnCollisionExit(Collision collision)
    {
        Debug.LogError("OnCollisionExit-------CZ_CubeToTest--------" + collision.gameObject.name);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.LogError("OnTriggerEnter-------CZ_CubeToTest--------" + other.gameObject.name);
    }
    private void OnTriggerStay(Collider other)
    {

    }
    private void OnTriggerExit(Collider other)
    {
        Debug.LogError("OnTriggerExit-------CZ_CubeToTest--------" + other.gameObject.name);
    }
}
