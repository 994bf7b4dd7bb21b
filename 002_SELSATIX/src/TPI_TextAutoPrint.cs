/*
 * Types a string into a Text one character at a time, then calls PrintFinish. At a PrintSpeed of 4
 * there is 0.25 s between characters, and speeds below 1 are raised to 1. Start prints whatever
 * text the component already holds. UpPrintText starts a new string only when nothing is printing.
 * Immediately shows the whole string and stops the loop at its next character.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TPI_TextAutoPrint : MonoBehaviour 
{

	public delegate void OnPrintFinish(TPI_TextAutoPrint WhoPrint);

	public OnPrintFinish PrintFinish;
	public Text CurRenderText;
	string CurPrintStr;
	public int PrintSpeed;
	float PrintIntervalTime;
	bool Printing = false;
	bool IsStopPrint = false;
	void Start () 
	{
		if(CurRenderText ==null)
		{
			CurRenderText = GetComponent<Text>();
		}
		if(PrintSpeed < 1)
		{
			PrintSpeed = 1;
		}
		PrintIntervalTime = 1f/PrintSpeed;
		if(!string.IsNullOrEmpty(CurRenderText.text))
		{
			CurPrintStr = CurRenderText.text;
		}
		CurRenderText.text = string.Empty;
		if(CurPrintStr != null)
		{
			Printing = true;
			StartCoroutine(PrintText());
		}
	}

	public void UpPrintText(string Text)
	{
		if(!Printing)
		{
			Printing = true;
			CurPrintStr = Text;
			CurRenderText.text = string.Empty;
			StartCoroutine(PrintText());
		}

	}

	public void Immediately()
	{
		 // Immediately calls PrintFinish itself, and a loop it stops calls PrintFinish again when
		 // it exits, so one string can report two finishes.
		 IsStopPrint = true;
		 CurRenderText.text = CurPrintStr;
		 if(PrintFinish !=null)
		 {
			PrintFinish(this);
		 }
	}

	IEnumerator PrintText()
	{
		// Reset first, so a stop requested while idle does not cut off the new string.
		IsStopPrint = false;
		yield return new WaitForSeconds(PrintIntervalTime);

		int Length = CurPrintStr.Length;
		for(int i=0;i<Length ;i++)
		{
			if(IsStopPrint)
			{
				IsStopPrint = false;
				break;
			}
			CurRenderText.text += CurPrintStr[i]	;
			yield return new WaitForSeconds(PrintIntervalTime);
		}
		if(PrintFinish !=null)
		{
			PrintFinish(this);
		}
		Printing = false;
	}
}
