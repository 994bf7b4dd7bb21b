/*
 * Window whose canvas sort is the pop order times ten, minus five: order 3 gives 25.
 */
using UnityEngine;

public class NIWindowOCC : NIWindow
{
	protected override void SetPopOrder(int _v)
	{
		if(WinCanvas != null)
		{
			WinCanvas.CanvasSort = _v * 10 - 5;
		}
		
	}

}
