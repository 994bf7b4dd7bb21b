/*
 * Wraps a UI Image as a control. Start finds the Image on this object or its children and can
 * stretch it to the screen size. The NSize and NColor setters store new values and call
 * overridable hooks. The message handling adds ID_NIImageIn and ID_NIImageOut to the base interest
 * list.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D;
[AddComponentMenu("NFrame/NI/Image")]
public class NIImage : NIControl {

    public Image mUIControl;
    public RectTransform mRect;

    public bool AsScreenSize;

    protected Vector2 mNSize;
    protected Color mNColor;

    #region Unity

    protected override void Start()
    {
        base.Start();
        mUIControl = this.transform.GetComponentInChildren<Image>();

        if(mUIControl != null)
        {
            mRect = mUIControl.transform as RectTransform;

            if(AsScreenSize)
            {
                // Sets sizeDelta to the screen size in pixels, e.g. 1920 by 1080; sizeDelta equals
                // the rect's size only when its anchors meet at one point.
                mRect.sizeDelta = new Vector2(Screen.width, Screen.height);
            }

            
        }

    }


    #endregion

    #region Message
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {

        }

        return true;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add((int)CommDef.Defines.MessageID.ID_NIImageIn);
        _ListOfID.Add((int)CommDef.Defines.MessageID.ID_NIImageOut);
    }
    #endregion

    #region Prperty
    public Vector2 NSize
    {
        get
        {
            return mNSize;
        }
        set
        {
            SetNSize(value);
        }
    }

    protected void SetNSize(Vector2 _size)
    {
        // An equal size returns early, so OnReSize runs only when the size changes.
        if(mNSize == _size)
            return;
        mNSize = _size;
        OnReSize(mNSize);


    }

    protected virtual void OnReSize(Vector2 _new)
    {

    }

    public Color NColor
    {
        get
        {
            return mNColor;
        }
        set
        {
            SetNColor(value);
        }
    }

    protected void SetNColor(Color _color)
    {
        // mNColor starts as (0,0,0,0), so setting that colour first is skipped and nothing reaches
        // the Image.
        if(mNColor == _color)
        {
            return;
        }
        mNColor = _color;
        if(mUIControl != null)
        {
            mUIControl.color = mNColor;
        }

        // Runs the resize hook with the unchanged current size after a colour change.
        OnReSize(mNSize);

    }

    protected virtual void OnReColor(Color _new)
    {

    }
    #endregion

}
