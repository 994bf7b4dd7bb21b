/*
 * A Unity component whose Start and Update hooks are both empty.
 */
using UnityEngine;

public class NKColder : MonoBehaviour
{

	void Start () {
	
	}
	
	void Update () {
	
	}
}
