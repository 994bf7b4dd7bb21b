/*
 * A base window for TPI screens that starts with a transparent canvas and reacts to battle-phase
 * and show/hide messages. Awake zeroes the canvas alpha, and Start marks the window ready and
 * reports to NI.Instance. Until then HandleMessage rejects every message, so the subclasses, which
 * call base first, ignore messages too. Battle reading hides the canvas, battle begin runs ShowJob
 * and shows the canvas when the flag is set, battle end runs CloseJob, and the close/open messages
 * toggle both rendering and raycasts.
 */
using UnityEngine;

public class TPIWindow : NIWindow
{

	public enum PosTpye
	{
		Top = 1,
		Bottom =2,
		Left =3,
		Right =4,
		
		
	}
	public PosTpye CurPosTpye;

	public bool WindowReady = false;

	public bool CavansRenderOnBattleBegin = false;//战斗开始时是否显示ui

	protected override void Awake ()
	{
		base.Awake();
		if(WinCanvas !=null)
		{
			WinCanvas.Alpha = 0f;
		}
	}


	protected override void Start ()
	{
		base.Start();
		WindowReady = true;
		if(NI.Instance!=null)
		{
			NI.Instance.CheckWindowReadyCount();
			
        }
			
	}

	protected override void OnDestroy ()
	{
		// Cleared before the base teardown so that any later HandleMessage call fails the ready
		// check and returns false.
		WindowReady = false;
		base.OnDestroy ();
	}
	
	protected override bool HandleMessage (int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
	{
		if(!WindowReady)
		{
			return false;
		}
		if(base.HandleMessage (_MessageID, _Sender, _Reciver, _L, _H, _Data))
		{
            switch (_MessageID)
            {
                case TPIMessage.TPI_OnBattleEnd:
                    if (CloseJob != null)
                    {
                        CloseJob.Begin();
                    }
                    break;
                case TPIMessage.TPI_OnBattleReading:
                    if (WinCanvas == null)
                    {
                        // With no canvas assigned, the first NIWinCanvas on this object or its
                        // children is looked up and kept for later messages.
                        WinCanvas = transform.GetComponentInChildren<NIWinCanvas>();
                        WinCanvas.CanvasEnable = false;
                    }
                    else
                    {
                        WinCanvas.CanvasEnable = false;

                    }
                	break;
                case TPIMessage.TPI_OnBattleBegin:
                    if (ShowJob != null)
                    {
                        ShowJob.Begin();
                    }
                    // Without this flag the canvas stays disabled from battle reading until a
                    // TPI_OpenWindowShow message arrives.
                    if (CavansRenderOnBattleBegin)
                    {
                        WinCanvas.CanvasEnable = true;
                    }
                    break;
               case TPIMessage.TPI_CloseWindowShow:
			    {
				    WinCanvas.CanvasEnable = false;
                    WinCanvas.CanvasRayCast = false;
			    }				        
                    break;
                case TPIMessage.TPI_OpenWindowShow:
                {
                    WinCanvas.CanvasEnable = true;
                    WinCanvas.CanvasRayCast = true;
                }
                    break;
               default:
                    break; 
            }
            return true;
		}
		return false;
	}

	protected override void InterestAdd (ref System.Collections.Generic.List<int> _ListOfID)
	{
		base.InterestAdd (ref _ListOfID);
        _ListOfID.Add(TPIMessage.TPI_OnBattleBegin);
        _ListOfID.Add(TPIMessage.TPI_OnBattleEnd);
        _ListOfID.Add(TPIMessage.TPI_OnBattleReading);
        _ListOfID.Add(TPIMessage.TPI_CloseWindowShow);
        _ListOfID.Add(TPIMessage.TPI_OpenWindowShow);
	}
}
