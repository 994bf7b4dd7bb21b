/*
 * Window whose canvas sort is the pop order times ten, minus six: order 3 gives 24.
 */
using UnityEngine;

public class NIWindowFullBack : NIWindow
{
	protected override void SetPopOrder(int _v)
	{
		if(WinCanvas != null)
		{
			WinCanvas.CanvasSort = _v * 10 - 6;
		}

	}

}
