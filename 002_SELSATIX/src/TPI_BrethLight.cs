/*
 * Start and Update are empty, so the component does nothing.
 */
using UnityEngine;

public class TPI_BrethLight:MonoBehaviour
{

	void Start ()
	{
		
	}
	
	
	void Update () 
    {

	}
}
