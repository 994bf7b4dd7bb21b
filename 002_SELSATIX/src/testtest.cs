/*
 * Logs a string holding tab, space, newline and carriage-return characters, its Encoding.Default
 * byte count modulo 4, its Base64 form, and the byte count and text after decoding that Base64
 * back.
 */
using UnityEngine;

public class testtest : MonoBehaviour
{
	void Start ()
	{
		string str = "a\tb \n a \r b";
		Debug.Log("原字符串是 " + str);
		byte[] b1 = System.Text.Encoding.Default.GetBytes(str);
		int i1 = b1.Length % 4;
		Debug.Log ("b1余数是 " + i1);
		string str1 = System.Convert.ToBase64String(b1);
		Debug.Log("编码后字符串是 " + str1);
		byte[] b2 = System.Convert.FromBase64String(str1);
		int i2 = b2.Length % 4;
		Debug.Log("b2余数是 " + i2);
		string str2 = System.Text.Encoding.Default.GetString(b2);
		Debug.Log("现在字符串是 " + str2);
	}
	void Update ()
	{
	
	}
}
