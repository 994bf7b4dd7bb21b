/*
 * Wraps one Text found among the children at Start and exposes its text, color and font size as
 * properties. Each setter does nothing when there is no Text or the value has not changed. It
 * applies a real change and then calls a virtual OnRe hook that subclasses can override. The
 * IM_SetText, IM_SetColor and IM_SetSize messages go through these same setters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 只有一个text的可变UIControl
/// </summary>
public class NILabel : NIControl
{
    /// <summary>
    /// Replaced in Start with whatever Text is found. Until then, the getters return their
    /// defaults.
    /// </summary>
    public Text       mUIControl   ;

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case NIMessage.IM_SetText:
                    {
                        if (_Data != null) 
                        {
                            // Any object is accepted here through ToString.
                            NText = _Data.ToString();
                        }
                    }break;
                case NIMessage.IM_SetColor:
                    {
                        if (_Data != null)
                        {
                            // The unbox needs a boxed Color. Any other type throws
                            // InvalidCastException.
                            NColor = (Color)_Data;
                        }
                    }
                    break;
                case NIMessage.IM_SetSize:
                    {
                        if (_Data != null)
                        {
                            // The unbox needs exactly a boxed int. A boxed long or float, for
                            // example, throws InvalidCastException.
                            NSize = (int)_Data;
                        }
                    }
                    break;
            }
        }
        return true;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(NIMessage.IM_SetText);
        _ListOfID.Add(NIMessage.IM_SetSize);
        _ListOfID.Add(NIMessage.IM_SetColor);
    }

    /// <summary>
    /// 这里负责搜索控件
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // GetComponentInChildren also checks this object and returns the first Text found
        // depth-first.
        mUIControl = transform.GetComponentInChildren<Text>();
    }


    /// <summary>
    /// 文本
    /// </summary>
    public  string NText { 
                            get { 
                                    if (mUIControl != null)
                                    {
                                        return mUIControl.text;
                                    }
                                    // With no Text, reads return an empty string and writes are
                                    // ignored.
                                    return string.Empty;
                                } 
                            set {
                                    SetNText(value);
                                } 
                        }
    protected   void SetNText(string _v) {

                            if (mUIControl == null)
                            {
                                return;
                            }
                            // An equal string ends here, so OnReText runs only for a real change
                            // and runs after the new text is shown.
                            if (mUIControl.text.Equals(_v)) {
                                return;
                            }
                            mUIControl.text = _v;
                            OnReText(_v);
                        }
                        virtual protected void OnReText(string _new) { }



    /// <summary>
    /// 颜色
    /// </summary>
    public Color NColor { 
                            get {
                                    if (mUIControl != null)
                                    {
                                        return mUIControl.color;
                                    }
                                    // White is returned when there is no Text to read.
                                    return Color.white;
                                } 
                            set { 
                                    SetNColor(value); 
                                }
                        }
    protected void SetNColor(Color _v) {
                                if (mUIControl == null)
                                {
                                    return;
                                }
                                // Color equality ends here, so OnReColor fires only on a real
                                // change.
                                if (mUIControl.color == _v) { 
                                    return; 
                                } 
                                mUIControl.color = _v; 
                                OnReColor(_v); 
                            }
                            virtual protected void OnReColor(Color _new) { }



    /// <summary>
    /// 字体大小
    /// </summary>
    public int NSize { 
                            get { 
                                    if (mUIControl != null)
                                    {
                                        return mUIControl.fontSize;
                                    }
                                    // Reads 1 when there is no Text, and writes are dropped.
                                    return 1;
                                } 
                            set {
                                    SetNSize(value);
                                } 
                        }
    protected void SetNSize(int _v) {

                               if(mUIControl == null)
                               {
                                   return;
                               }

                                // An unchanged size returns early. Otherwise the size is applied
                                // and then OnReSize is called.
                                if (mUIControl.fontSize == _v) { return; } mUIControl.fontSize = _v; OnReSize(_v);
                            }
                            virtual protected void OnReSize(int _new) { }
}
