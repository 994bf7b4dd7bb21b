/*
 * Moves this object toward the object named Cube-To and logs, as errors, the collision enter, stay
 * and exit and the trigger enter and exit callbacks it receives; trigger stay does nothing.
 */
using UnityEngine;

public class CZ_CapsuleFromTest : MonoBehaviour {

    CharacterController from;

    GameObject to;

    Vector3 dir;

	// Use this for initialization
	void Start () {

        from = FindObjectOfType<CharacterController>();

        to = GameObject.Find("Cube-To");

        // The direction is computed once in Start, so a target that moves later is not followed.
        dir = to.transform.position - transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        // Translate defaults to local space, so the world-space direction is applied along the
        // object's own axes; the normalized vector times deltaTime gives one unit per second.
        transform.Translate(dir.normalized * Time.deltaTime);
	}


    private void OnCollisionEnter(Collision collision)
    {
        Debug.LogError("OnCollisionEnter-------CZ_CapsuleFromTest--------"+ collision.gameObject.name);
    }
    private void OnCollisionStay(Collision collision)
    {
        Debug.LogError("OnCollisionStay-------CZ_CapsuleFromTest--------" + collision.gameObject.name);
    }
    private void OnCollisionExit(Collision collision)
    {
        Debug.LogError("OnCollisionExit-------CZ_CapsuleFromTest--------" + collision.gameObject.name);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.LogError("OnTriggerEnter-------CZ_CapsuleFromTest--------" + other.gameObject.name);
    }
    private void OnTriggerStay(Collider other)
    {

    }
    private void OnTriggerExit(Collider other)
    {
        Debug.LogError("OnTriggerExit-------CZ_CapsuleFromTest--------" + other.gameObject.name);
    }
}
