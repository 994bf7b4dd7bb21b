/*
 * Times one GetHashCode over a text asset's contents on start and logs the hash along with
 * realtimeSinceStartup timestamps. Hash counts start down once per second and logs the hash when
 * it reaches zero.
 */
using UnityEngine;
using System.Collections;

public class test : MonoBehaviour 
{
	public TextAsset file;
	public int start;
	private string str;
	void Start () 
	{
		str = file.text;
		Hash2();
	}
	public void Hash2()
	{
	    float T1 = Time.realtimeSinceStartup;
		Debug.Log("Start Hash "+T1);
		int HashCode = str.GetHashCode();
		Debug.Log(HashCode);
		float T2 = Time.realtimeSinceStartup;
		Debug.Log("End Hash "+T2);
		float c = T2 - T1;
		Debug.Log("Time Cost "+c);
	}
	IEnumerator Hash()
	{
		while(true)
		{
			Debug.Log("Hash start at "+start+"s later");
			yield return new WaitForSeconds(1);
			start--;
			if(start == 0)
			{
				int hash = str.GetHashCode();
				Debug.Log(hash);
			}
		}
	}
	void Update () 
	{
	
	}
}
