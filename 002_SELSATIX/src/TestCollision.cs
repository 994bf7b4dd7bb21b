using UnityEngine;

public class TestCollision : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    void OnCollisionEnter(Collision c)
    {
        Debug.Log(this.gameObject.name + " OnCollisionEnter == > " + c.gameObject.name);
    }

    void OnTriggerEnter(Collider c)
    {
        Debug.Log(this.gameObject.name + " OnTriggerEnter == > " + c.gameObject.name);
    }
}
