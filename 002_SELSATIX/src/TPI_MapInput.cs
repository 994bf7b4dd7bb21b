/*
 * Turns plane pointer events into control of the hex map camera. A click raycasts at the
 * pointer-down spot and notifies the grid it hits. A one-finger or mouse drag pans the
 * orthographic camera within the data controller's side coordinates. A two-finger drag or the
 * scroll wheel zooms within CamMinSize and CamMaxSize. DragBeginPos holds the last pointer
 * positions: OnDragBegin fills it, each drag step overwrites it, and OnDragEnd clears it. Its
 * count decides which drag step may run. Drags and scrolls are ignored while the current player is
 * moving.
 */
using UnityEngine;
using System.Collections.Generic;

public class TPI_MapInput : MonoBehaviour {

	public UGUI_PlaneEventTriger InputTriger;

	public Camera HexagonMapCamera;

	/// <summary>
	/// Zoom bounds for orthographic size. A larger size shows more of the map.
	/// </summary>
	public float CamMaxSize;
	public float CamMinSize;


	/// <summary>
	/// Screen position of the last pointer-down, which OnClick raycasts from.
	/// </summary>
	private Vector3 PointDownPosition;

	/// <summary>
	/// One entry for a mouse or single-touch drag, two for a pinch.
	/// </summary>
	private List<Vector3> DragBeginPos = new List<Vector3>();

	// Use this for initialization
	void Awake () 
	{

		if(InputTriger == null)
		{
			InputTriger = this.GetComponent<UGUI_PlaneEventTriger>();
		}

		InputTriger.OnPlanePointDown.AddListener(OnPointDown);

		InputTriger.OnPlaneClick.AddListener(OnClick);

		InputTriger.OnPlaneDragBegin.AddListener(OnDragBegin);

		InputTriger.OnPlaneDrag.AddListener(OnDrag);

		InputTriger.OnPlaneDragEnd.AddListener(OnDragEnd);

		InputTriger.OnPlaneScroll.AddListener(OnScroll);

        if (HexagonMapCamera != null)
        {
            // The camera starts at the smallest size, which is the most zoomed in.
            HexagonMapCamera.orthographicSize = CamMinSize;
        }	
	}

	private void OnPointDown()
	{
		// Starts from the mouse position. With touches present, the loop leaves the position of
		// the last touch.
		PointDownPosition = Input.mousePosition;
        if (Input.touchCount > 0)
        {
            foreach (Touch t in Input.touches)
            {
                PointDownPosition = t.position;
            }
        }
	}
	private void OnClick()
	{

		if(HexagonMapCamera!=null)
		{
			// Converting to Vector2 drops z. A raycast with a zero direction reports the collider
			// lying under that point.
			Vector2 pos = HexagonMapCamera.ScreenToWorldPoint(PointDownPosition);
				
			RaycastHit2D rayHit2d = Physics2D.Raycast(pos, Vector2.zero);
			
			if(rayHit2d.collider!=null)
			{
				NMapGrid onClickItem = rayHit2d.collider.gameObject.GetComponent<NMapGrid>();
				onClickItem.OnMapGirdClicked();
			}	
		}
			

	}

	private void OnDragBegin()
	{
		// Skipping the drag begin leaves DragBeginPos empty, so each later OnDrag step fails its
		// count check and does nothing.
		if (NHexagonMapManager.Instance.CurPlayer != null &&
            NHexagonMapManager.Instance.CurPlayer.IsMove)
        {
			return;
		}

        // Records the first two touches for a pinch, the first touch for a one-finger pan, or the
        // mouse position.
        if (Input.touchCount >= 2)
        {
            int index = 0; 
            foreach (Touch t in Input.touches)
            {
                if(index>=2)
                {
                    break;
                }
                Vector3 mousPos = t.position;

                DragBeginPos.Add(mousPos);

                ++index;
            }
        }
        else if (Input.touchCount > 0)
        {
            int index = 0; 
            foreach (Touch t in Input.touches)
            {
                if(index>=1)
                {
                    break;
                }
                Vector3 mousPos = t.position;

                DragBeginPos.Add(mousPos);

                ++index;
            }
        }
		else
        {
			Vector3 mousPos = Input.mousePosition;
		
            DragBeginPos.Add(mousPos);
		}
	}



	private void OnDrag()
	{


        // The mode follows the current touch count. If it differs from the recorded count, for
        // example when a second finger lands mid-drag, the steps are skipped until a new drag
        // begins.
        if (Input.touchCount >= 2)
        {


            if (DragBeginPos.Count < 2)
            {
                return;
            }

            DragScaleCam();
        }
        else if (Input.touchCount > 0)
        {
            if (DragBeginPos.Count != 1)
            {
                return;
            }

            DragTouchCam();
        }
        else
        {
            DragMouseCam();
        }

	}

    public void DragScaleCam()
    {
        Touch[] TArray = Input.touches;
      
        if (TArray.Length < 2)
        {
            return;
        }
        Vector3 pos0 = TArray[0].position;
        Vector3 pos1 = TArray[1].position;

        // Fingers spreading from 100 to 140 pixels apart give (100-140)*deltaTime. At 0.02
        // seconds, the size shrinks by 0.8, which zooms in.
        float PointDownDistance = (DragBeginPos[0] - DragBeginPos[1]).magnitude;
        float PointMoveDistance = (pos0 - pos1).magnitude;

        if (HexagonMapCamera != null)
        {
            HexagonMapCamera.orthographicSize += (PointDownDistance - PointMoveDistance) * Time.deltaTime;
        }

        if (HexagonMapCamera.orthographicSize >= CamMaxSize)
        {
            HexagonMapCamera.orthographicSize = CamMaxSize;
        }

        if (HexagonMapCamera.orthographicSize <= CamMinSize)
        {
            HexagonMapCamera.orthographicSize = CamMinSize;
        }
        // Storing the current touches makes the next step measure only the new change in spread.
        DragBeginPos[0] = pos0;
        DragBeginPos[1] = pos1;

    }

	void DragMouseCam()
    {
		if(DragBeginPos.Count!=1)
		{
			return;
		}

        NHexagonMapDataController DataController = NHexagonMapManager.Instance.DataController;
        Vector3 mousePos = Input.mousePosition;

        // Points opposite the pointer's motion, and the pixel distance moved sets the speed.
        Vector3 distance = (DragBeginPos[0] - mousePos).normalized;
        float xy = (mousePos - DragBeginPos[0]).magnitude;

        if (HexagonMapCamera != null)
        {
            // Predicts the next camera y and x positions. An axis that would leave the
            // controller's bounds has its component zeroed.
            float height = 0f;
            if (HexagonMapCamera != null)
            {
                height = HexagonMapCamera.transform.position.y;
                height += distance.y * xy * Time.deltaTime;
            }
            if (height < DataController.UpSideCoord && height > DataController.DownSideCoord)
            { }
            else
            {
                distance.y = 0;
            }

            float width = 0f;
            if (HexagonMapCamera != null)
            {
                width = HexagonMapCamera.transform.position.x;
                width += distance.x * xy * Time.deltaTime;
            }
            if (width > DataController.LeftSideCoord && width < DataController.RightSideCoord)
            { }
            else
            {
                distance.x = 0;
            }
        }
		
		// Renormalizing sends the full step along the remaining axis. (0.6, 0.8) with y blocked
		// becomes (1, 0); with both blocked, the vector is zero and the camera stays.
		distance = distance.normalized;
		
		if(HexagonMapCamera!=null)
		{
			HexagonMapCamera.transform.position += distance * xy * Time.deltaTime;
		}
		
        DragBeginPos[0] = mousePos;
	}


    void DragTouchCam()
    {
        if (DragBeginPos.Count != 1)
        {
            return;
        }

        NHexagonMapDataController DataController = NHexagonMapManager.Instance.DataController;

        Vector3 mousePos = Input.touches[0].position;

        if (HexagonMapCamera != null)
        {
            // Direction is taken in world space through the camera, while the step length is still
            // in screen pixels.
            Vector3 mousePos1 = HexagonMapCamera.ScreenToWorldPoint(mousePos);
            Vector3 mouseBeginPos = HexagonMapCamera.ScreenToWorldPoint(DragBeginPos[0]);

            Vector3 distance = (mouseBeginPos - mousePos1).normalized;

            float xy = (mousePos - DragBeginPos[0]).magnitude;
            float height = 0f;
            if (HexagonMapCamera != null)
            {
                height = HexagonMapCamera.transform.position.y;
                height += distance.y * xy * Time.deltaTime;
            }
            if (height < DataController.UpSideCoord && height > DataController.DownSideCoord)
            { }
            else
            {
                distance.y = 0;
            }

            float width = 0f;
            if (HexagonMapCamera != null)
            {
                width = HexagonMapCamera.transform.position.x;
                width += distance.x * xy * Time.deltaTime;
            }
            if (width > DataController.LeftSideCoord && width < DataController.RightSideCoord)
            { }
            else
            {
                distance.x = 0;
            }

            distance = distance.normalized;


            HexagonMapCamera.transform.position += distance * xy * Time.deltaTime;
        }

        // The current touch becomes the start of the next step, so each frame pans only by the new
        // motion.
        DragBeginPos[0] = mousePos;
    }

	private void OnDragEnd()
	{
		DragBeginPos.Clear();
	}

	private void OnScroll()
	{
		
		if(NHexagonMapManager.Instance.CurPlayer!=null && NHexagonMapManager.Instance.CurPlayer.IsMove)
		{
			return;
		}
        if(HexagonMapCamera!=null)
        {
            Vector3 scrollWheelValue = Input.mouseScrollDelta;

            // Scrolling up enlarges the size and zooms out. The clamps below hold it between
            // CamMinSize and CamMaxSize.
            HexagonMapCamera.orthographicSize += scrollWheelValue.y * Time.deltaTime;

            if (HexagonMapCamera.orthographicSize >= CamMaxSize)
            {
                HexagonMapCamera.orthographicSize = CamMaxSize;
            }

            if (HexagonMapCamera.orthographicSize <= CamMinSize)
            {
                HexagonMapCamera.orthographicSize = CamMinSize;
            }
        }
        
    }

}
