/*
 * Caches the Canvas, CanvasGroup, CanvasScaler and GraphicRaycaster that RequireComponent
 * guarantees, then sets the render mode and the NI camera. Because this caching happens in Start,
 * property reads before that return defaults and writes are dropped. The properties wrap alpha,
 * raycasting, canvas enabled and sort order. NIWindow uses them for its own visibility, input and
 * depth.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.Canvas))]
[RequireComponent(typeof(UnityEngine.UI.CanvasScaler))]
[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(GraphicRaycaster))]

[AddComponentMenu("NFrame/NI/WinCanvas")]
public class NIWinCanvas : MonoBehaviour 
{
    protected Canvas                mUICanvas;
    protected CanvasGroup           mUICanvasGroup;
    protected UnityEngine.UI.CanvasScaler         mUICanvasScaler;
    protected GraphicRaycaster      mUIGraphicRaycaster;
    /// <summary>
    /// Applied to the Canvas in Start. Screen-space camera mode is what lets the assigned
    /// worldCamera render the canvas.
    /// </summary>
    public RenderMode               m_RenderMode = RenderMode.ScreenSpaceCamera;

    void Awake()
    {

    }
	// Use this for initialization
	void Start () 
    {
        mUICanvas = transform.GetComponent<Canvas>();
        mUICanvasGroup = transform.GetComponent<CanvasGroup>();
        mUICanvasScaler = transform.GetComponent<UnityEngine.UI.CanvasScaler>();
        mUIGraphicRaycaster = transform.GetComponent<GraphicRaycaster>();
        if (mUICanvas != null)
        {
            mUICanvas.renderMode = m_RenderMode;
            // NI.Instance is set in NI's Awake. If no manager exists, this line throws
            // NullReferenceException.
            mUICanvas.worldCamera = NI.Instance.UICamera;
        }
	}

    /// <summary>
    /// 透明度
    /// </summary>
    public float Alpha
    {
        get 
        { 
            if(mUICanvasGroup != null)
            {
                return mUICanvasGroup.alpha;
            }
            // Defaults to fully opaque until Start has cached the CanvasGroup.
            return 1.0f;
        }

        set 
        { 
            if(mUICanvasGroup != null)
            {
                mUICanvasGroup.alpha = value;
            }
        }
    }

    /// <summary>
    /// 是否可以射线检测
    /// </summary>
    public bool CanvasRayCast
    {
        get
        {
            if (mUIGraphicRaycaster != null)
            {
                return mUIGraphicRaycaster.enabled;
            }
            // Reads as enabled when there is no raycaster, matching a canvas that would take
            // input.
            return true;
        }

        set
        {
            if (mUIGraphicRaycaster != null)
            {
                mUIGraphicRaycaster.enabled = value;
            }
        }
    }

    /// <summary>
    /// Canvs显示
    /// </summary>
    public bool CanvasEnable
    {
        get
        {
            if (mUICanvas != null)
            {
                return mUICanvas.enabled;
            }
            return true;
        }

        set
        {
            if (mUICanvas != null)
            {
                mUICanvas.enabled = value;
            }
        }
    }

    /// <summary>
    /// 调整窗口深度
    /// </summary>
    public int CanvasSort
    {
        get
        {
            if (mUICanvas != null)
            {
                return mUICanvas.sortingOrder;
            }
            return 0;
        }

        // NIWindow writes PopOrder times ten here.
        set 
        {
            if (mUICanvas != null)
            {
                mUICanvas.sortingOrder = value;
            }
        }
    }
}
