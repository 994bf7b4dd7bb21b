using SELSATIX.U3D.Frame;
using UnityEngine;

public class NBulidList : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
