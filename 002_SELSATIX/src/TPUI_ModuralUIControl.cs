/*
 * Shows scene objects when a watched log first occurs. In Start each setting registers a one-shot
 * event with the collector and hides its objects only when the registration is accepted. When the
 * event fires, the objects are activated and any Animation on them is played. If the event already
 * fired in an earlier session, registration is refused and the objects keep their scene state.
 */
using UnityEngine;

public class TPUI_ModuralUIControl : MonoBehaviour
{
    [System.Serializable]
    public class LogEventSetting
    {
        /// <summary>
        /// m_Log and m_Info select the event slot. An empty m_Info maps to the "NULL" slot, and "*"
        /// matches any info.
        /// </summary>
        public string m_Log;
        public string m_Info;
        public GameObject[] m_Objects;

        public void OnLogEvent(string _Log , string _Info , int _Param)
        {
            SetObjects(true);
        }

        public void SetObjects(bool _show)
        {
            if (m_Objects != null)
            {
                foreach (GameObject item in m_Objects)
                {
                    if (item != null)
                    {
                        item.SetActive(_show);
                        if (_show)
                        {
                            Animation tmpAni = item.GetComponent<Animation>();
                            if (tmpAni != null)
                            {
                                // The Animation component is enabled before Play when it has been
                                // disabled.
                                if (!tmpAni.enabled)
                                {
                                    tmpAni.enabled = true;
                                }
                                
                                tmpAni.Play();
                            }
                        }
                    }
                }
            }
        }

    }

    public LogEventSetting[] m_Settings;

    void Start()
    {
        if (m_Settings != null)
        {
            foreach (LogEventSetting item in m_Settings)
            {
                if (item != null && NGameDataCollector.RegisterLogEvent(item.m_Log , item.m_Info , item.OnLogEvent))
                {
                    item.SetObjects(false);
                }
            }
        }
    }


}
