/*
 * Log panel window that shows the viewer's lines as instantiated tokens in a grid layout. On Start
 * it becomes the viewer's callback and then draws any lines not yet delivered. New lines arrive
 * through that callback or through message DATA_LOG_MESSAGE. Tokens beyond the viewer's m_MaxCount
 * are removed oldest first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TPUI_DataLogInfoWindow : NIWindow
{
    private const int DATA_LOG_MESSAGE = 11803;

    public NIGridLayoutManager m_InfoRoot;
    public TPUI_DataLogInfoToken m_Prefab;

    private Queue<TPUI_DataLogInfoToken> m_InfoQueue;
    private NGameDataLogViewer m_Viewer;

    protected override void Start()
    {
        base.Start();

        m_Viewer = NGameDataCollector.GetViewer();
        if (m_Viewer != null)
        {
            // Registering before GetNewLogs means lines pushed from now on come through the
            // callback, and the call below picks up earlier ones.
            m_Viewer.Register(AddLog);

            CreateLogs(m_Viewer.GetNewLogs());
        }
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, System.Object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case DATA_LOG_MESSAGE:
                    if (_Data != null && _Data is NGameDataLogViewer.DataLog)
                    {
                        NGameDataLogViewer.DataLog tmpArg = (NGameDataLogViewer.DataLog)_Data;
                        AddLog(tmpArg);
                    }
                    break;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Subscribes the window to DATA_LOG_MESSAGE so HandleMessage receives it.
    /// </summary>
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(DATA_LOG_MESSAGE);
    }

    private void CreateLogs(NGameDataLogViewer.DataLog[] _Datas)
    {
        if (_Datas == null || _Datas.Length < 1)
        {
            return;
        }

        for(int i =0; i < _Datas.Length ; i ++)
        {
            if (_Datas[i] != null)
            {
                AddLog(_Datas[i]);
                Debug.Log(_Datas[i].m_Log);
            }
        }
    }

    /// <summary>
    /// Does nothing without a layout root. It reads m_MaxCount from m_Viewer, which Start sets.
    /// </summary>
    private void AddLog(NGameDataLogViewer.DataLog _Data)
    {
        if (m_InfoRoot == null)
        {
            return;
        }

        TPUI_DataLogInfoToken tmpInfo = Instantiate(m_Prefab) as TPUI_DataLogInfoToken;
        tmpInfo.SetInfo(_Data.m_Log);

        m_InfoRoot.AddLayoutElement(tmpInfo.transform);

        if (m_InfoQueue == null)
        {
            m_InfoQueue = new Queue<TPUI_DataLogInfoToken>();
        }

        m_InfoQueue.Enqueue(tmpInfo);

        // Keeps the on-screen count in step with the viewer's history limit.
        if (m_InfoQueue.Count > m_Viewer.m_MaxCount)
        {
            TPUI_DataLogInfoToken tmpDisposeToken = m_InfoQueue.Dequeue();
            m_InfoRoot.RemoveLayoutElement(tmpDisposeToken.transform);
        }
    }

    /// <summary>
    /// UnRegister clears the viewer's callback whoever set it.
    /// </summary>
    public void OnDestroy()
    {
        if (m_Viewer != null)
        {
            m_Viewer.UnRegister();
        }
    }
}
