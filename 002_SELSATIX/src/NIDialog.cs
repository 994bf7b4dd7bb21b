/*
 * Dialog window in which OK and Cancel both close it; subclasses can override either handler.
 */
using UnityEngine;

[AddComponentMenu("NFrame/NI/Window/Dialog")]
public class NIDialog : NIWindow
{

	protected virtual void OnButton_OKClick(NIButton _Sender)
	{
		Close();
	}

	protected virtual void OnButton_CancelClick(NIButton _Sender)
	{
		Close();
	}

}
