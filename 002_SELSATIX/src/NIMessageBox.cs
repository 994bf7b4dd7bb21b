/*
 * Message box window whose OK handler logs a line and then closes it.
 */
using UnityEngine;

[AddComponentMenu("NFrame/NI/Window/MessageBox")]
public class NIMessageBox : NIWindow
{
	protected void OnButton_OKClick(NIButton _Sender)
	{
		Debug.Log("Close NIMessageBox");
		Close();
	}

}
