using SELSATIX.U3D.Frame;
using UnityEngine;

/// <summary>
/// Empty component.
/// </summary>
public class NProduceList : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
