/*
 * Turns a UI Button click into a call on the parent window. Start hooks the Button found on this
 * object or its children, and either a click or an ID_NIEventButtonClick message naming this
 * control runs UIControlOnClick. A click disables further clicks until ResumeCanEvent runs, which
 * happens after a delay chosen by ResumeModel or on an ID_NILogicObjectActive message. The
 * NIActiveNode children follow the enabled state in AutoActive mode, or are shown and hidden by
 * direct calls in OnCallActive mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D;
using UnityEngine;

public class NIButton : NIControl {

    public enum ButtonResumModel
    {
        rmImidiatly = 0,
        rmFast = 1,
        rmNormal = 2,
        rmSlow = 3,
        rmByMessage = 4,
    }
    public enum CanEventActiveTpye
    {
        AutoActive = 1,
        OnCallActive = 2,
        OnMessageActive = 3,
    }
    public CanEventActiveTpye CanEventActiveObjTpye;
    public NIActiveNode[] Nodes;
    public AudioClip PlayClip;
    public ButtonResumModel ResumeModel;
    public string SubmitCall;
    public Button mUIControl;
	#region Message
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Acts only when the base handler accepts the message; the method reports true either way.
        if(base.HandleMessage(_MessageID , _Sender,_Reciver,_L,_H,_Data))
        {
            switch(_MessageID)
            {
                case (int)CommDef.Defines.MessageID.ID_NILogicObjectActive:
                    ResumeCanEvent();
                    break;
                case (int)CommDef.Defines.MessageID.ID_NIEventButtonClick:
                    // Only the button whose Namle matches the receiver clicks, e.g. receiver
                    // "Start" reaches the button named "Start".
                    if(Namle.Equals(_Reciver))
                    {
                        UIControlOnClick();
                    }
                    break;
            }
        }

        return true;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add((int)CommDef.Defines.MessageID.ID_NILogicObjectActive);
        _ListOfID.Add((int)CommDef.Defines.MessageID.ID_NIEventButtonClick);
    }

    #endregion

    #region Unity
    protected override void Awake()
    {
        base.Awake();

        // Nodes left empty in the inspector are filled with every NIActiveNode on this object and
        // below, inactive ones included.
        if(Nodes == null || Nodes.Length < 1)
        {
            Nodes = GetComponentsInChildren<NIActiveNode>(true);
        }

        if(CanEventActiveObjTpye == CanEventActiveTpye.AutoActive)
        {
            // AutoActive starts with every node shown, matching the enabled state.
            foreach(NIActiveNode _node in Nodes)
            {
                if(_node != null)
                {
                    if(_node.gameObject.activeInHierarchy == false)
                    {
                        _node.gameObject.SetActive(true);
                    }
                }
            }
        }

        if(string.IsNullOrEmpty(SubmitCall))
        {
            // Default window method name, e.g. Namle "Start" gives "OnStartClick"; base.Awake must
            // run first so that Namle is already set.
            SubmitCall = string.Format("On{0}Click", this.Namle);
        }


        
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (string.IsNullOrEmpty(SubmitCall))
        {
            SubmitCall = string.Format("On{0}Click", this.Namle);
        }
    }

    protected override void Start()
    {
        base.Start();
        // The Button is searched on this object and then its children, and its clicks run
        // UIControlOnClick.
        mUIControl = this.transform.GetComponentInChildren<Button>();
        mUIControl.onClick.AddListener(UIControlOnClick);    
    }

    #region Handle UI
    /// <summary>
    /// Order: block further clicks, hide the nodes, schedule the resume, notify the window, play
    /// the sound. The nodes are hidden before the resume, so an immediate resume shows them again.
    /// </summary>
    public virtual void UIControlOnClick()
    {
        // A disabled button ignores clicks, so a double click within the resume delay runs only
        // once.
        if (!CanEnvent)
            return;

        CanEnvent = false;

        if (CanEventActiveObjTpye == CanEventActiveTpye.AutoActive)
        {
            foreach (NIActiveNode _node in Nodes)
            {
                if (_node != null)
                {
                    if (_node.gameObject.activeInHierarchy == true)
                    {
                        _node.gameObject.SetActive(false);
                    }
                }
            }
        }

        ResumeByModel();
        
        if(Window != null)
        {
            // The window method named by SubmitCall receives this button as its argument;
            // DontRequireReceiver keeps a missing method from raising an error.
            Window.SendMessage(SubmitCall,this,SendMessageOptions.DontRequireReceiver);
        }


        // Plays PlayClip through the frame's 2D audio.
        NFrame.Play2DAudio(PlayClip);

    }

    protected void ResumeByModel()
    {
        // Delays are 0.1 s for rmFast, 0.5 s for rmNormal and 1.0 s for rmSlow; Invoke calls the
        // method by name, so renaming ResumeCanEvent stops these.
        switch(ResumeModel)
        {
            case ButtonResumModel.rmImidiatly:
                ResumeCanEvent();
                break;
            case ButtonResumModel.rmFast:
                base.Invoke("ResumeCanEvent", 0.1f);
                break;
            case ButtonResumModel.rmNormal:
                base.Invoke("ResumeCanEvent", 0.5f);
                break;
            case ButtonResumModel.rmSlow:
                base.Invoke("ResumeCanEvent", 1.0f);
                break;
            case ButtonResumModel.rmByMessage:
                // Nothing is scheduled; the button stays disabled until an ID_NILogicObjectActive
                // message arrives or ResumeCanEvent is called directly.
                break;
        }
    }
    public virtual void ResumeCanEvent()
    {
        CanEnvent = true;
        // Shows again the nodes hidden at click time, only in AutoActive mode.
        if (CanEventActiveObjTpye == CanEventActiveTpye.AutoActive)
        {
            foreach (NIActiveNode _node in Nodes)
            {
                if (_node != null)
                {
                    if (!_node.gameObject.activeInHierarchy)
                    {
                        _node.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    #region Call
    public void OnCanEventActiveCall()
    {
        // Other modes ignore this call; only OnCallActive lets an outside caller show the nodes.
        if (CanEventActiveObjTpye != CanEventActiveTpye.OnCallActive)
            return;
        foreach (NIActiveNode _node in Nodes)
        {
            if (_node != null)
            {
                if (!_node.gameObject.activeInHierarchy)
                {
                    _node.gameObject.SetActive(true);
                }
            }
        }
    }
    public void OnCannotEventActiveCall()
    {
        // Same guard as above; this one hides the nodes.
        if (CanEventActiveObjTpye != CanEventActiveTpye.OnCallActive)
            return;
        foreach (NIActiveNode _node in Nodes)
        {
            if (_node != null)
            {
                if (_node.gameObject.activeInHierarchy)
                {
                    _node.gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion


    #endregion

    #endregion



}
