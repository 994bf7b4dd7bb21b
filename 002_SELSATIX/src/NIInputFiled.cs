/*
 * Wraps a Unity InputField as a control. Awake finds the field in its children and hooks its
 * value-change and end-edit events. Each edit copies the field's text and sends SubmitCall_0 to
 * the parent window. Ending the edit sends SubmitCall_1 with that text and posts an ID_NIInputEnd
 * message to the message pool.
 */
using UnityEngine;
using SELSATIX.U3D;
using SELSATIX.Message;
using System.Collections.Generic;
using UnityEngine.UI;

using SELSATIX.U3D.Frame;

public class NIInputFiled : NIControl
{

    #region Attr
    [SerializeField]
    private UnityEngine.UI.InputField m_InputField;
    [SerializeField]
    Text m_PlaceHolderText;
    [SerializeField]
    Text m_InputText;

    /// <summary>
    /// 输入过程中调用
    /// </summary>
    public string SubmitCall_0;
    /// <summary>
    /// 输入完毕后调用
    /// </summary>
    public string SubmitCall_1;
    string m_Text ;
    #endregion
    protected override void Awake()
    {
        // base.Awake sets Namle first, and the default call names below use it, e.g. Namle "User"
        // gives "OnUserInputFiled" and "OnUserInputEnd".
        base.Awake();
        m_InputField = GetComponentInChildren<InputField>();
        if(m_InputField != null)
        {
            m_InputField.onValueChange.AddListener(this.OnInput);
            m_InputField.onEndEdit.AddListener(this.OnInputEnd);

            #region Calls
            if(string.IsNullOrEmpty(SubmitCall_0))
            {
                SubmitCall_0 = string.Format("On{0}InputFiled", this.Namle);
            }
            if(string.IsNullOrEmpty(SubmitCall_1))
            {
                SubmitCall_1 = string.Format("On{0}InputEnd", this.Namle);
            }
            #endregion

            if(m_PlaceHolderText == null)
            {
                // Looked up by name among this transform's direct children, only when no Text was
                // assigned in the inspector.
                m_PlaceHolderText = transform.FindChild("Placeholder").GetComponent<Text>();
            }
            if (m_InputText == null)
            {
                m_InputText = transform.FindChild("Text").GetComponent<Text>();
            }
        }

        m_Text = string.Empty;
    }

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
       
    }
    #endregion


    #region Calls
    public void OnInput(string _Str)
    {
        if(m_InputField != null)
        {
            // The text is read from the field itself, not taken from _Str.
            m_Text = m_InputField.text;
        }

        if(Window != null)
        {
            Window.SendMessage(this.SubmitCall_0, m_Text, SendMessageOptions.DontRequireReceiver);    
        }
        
    }

    
    public void OnInputEnd(string _Str)
    {
        if (Window != null)
        {
            // Sends m_Text as OnInput last copied it, not _Str.
            Window.SendMessage(this.SubmitCall_1, m_Text, SendMessageOptions.DontRequireReceiver);
        }

        if(NFrame.MessagePool != null)
        {
            // Carries the text as data, with both params set to 0.
            NFrame.MessagePool.Add((int)CommDef.Defines.MessageID.ID_NIInputEnd, NID, IDALL, 0, 0, m_Text);
        }
        
    }
    #endregion
}
