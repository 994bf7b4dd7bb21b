/*
 * Holds a speaker's icon and text printer for a boss window. In Awake it sets OnPrintFinish, whose
 * body is empty, as the printer's completion callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPI_SingleBattleBossSpeakerControl : MonoBehaviour 
{
	/// <summary>
	/// 头像
	/// </summary>
	public UnityEngine.UI.Image Icon;
	/// <summary>
	/// 显示出来的文字
	/// </summary>
	public TPI_TextAutoPrint AutoPrint;

	public NUnit Owner;

	protected virtual void Awake()
	{
		if(AutoPrint !=null)
		{
			AutoPrint.PrintFinish = OnPrintFinish;
		}
	}


	public void OnPrintFinish(TPI_TextAutoPrint Print)
	{
	}
}
