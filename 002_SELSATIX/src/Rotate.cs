using UnityEngine;

public class Rotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Fields are degrees per second, so rotation is frame-rate independent.
		transform.Rotate (X*Time.deltaTime,Y*Time.deltaTime,Z*Time.deltaTime);
	}
	public int X;
	public int Y;
	public int Z;
}
