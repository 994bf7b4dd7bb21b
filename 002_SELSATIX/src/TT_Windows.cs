/*
 * Debug bar along the bottom of the screen with four buttons. Each button creates a window from
 * its template field, gives it a caption and shows it.
 */
using UnityEngine;

public class TT_Windows : MonoBehaviour
{
	public NIWindow WinMod_A;
	public NIWindow WinMod_B;
	public NIWindow WinMod_C;
	public NIWindow WinMod_D;
	NIWindow WinA;
	NIWindow WinB;
	void OnGUI()
	{
		GUILayout.BeginArea(new Rect(0, Screen.height-40, 500, 100));
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("OpenA"))
		{
			NIWindow win = NI.CreateWindow<NIWindow>(WinMod_A);
			// Window A's caption is "Window_" plus NID; B, C and D get Namle followed by NID.
			win.Caption = string.Format("Window_{0}",win.NID);
			win.Show();
		}
		if (GUILayout.Button("OpenB"))
		{
			NIWindow win = NI.CreateWindow<NIWindow>(WinMod_B);
			win.Caption = win.Namle+win.NID;
			win.Show();
		}
		if (GUILayout.Button("OpenC"))
		{
			NIWindow win = NI.CreateWindow<NIWindow>(WinMod_C);
			win.Caption = win.Namle+win.NID;
			win.Show();
		}
		if (GUILayout.Button("OpenD"))
		{
			NIWindow win = NI.CreateWindow<NIWindow>(WinMod_D);
			win.Caption = win.Namle+win.NID;
			win.Show();
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}



}
