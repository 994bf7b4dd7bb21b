/*
 * Scene root for the hex world map. Open and Close toggle its camera and map object, and SetMsg
 * forwards a message to the map's event manager when both exist.
 */
using UnityEngine;

public class TPWorld_Map : MonoBehaviour
{
    public Camera m_Camera;
    public NHexagonMapManager m_HexagonMap;

    public void Open()
    {
        if (m_Camera != null)
        {
            m_Camera.enabled = true;
        }
        if (m_HexagonMap != null && !m_HexagonMap.gameObject.activeInHierarchy)
        {
            m_HexagonMap.gameObject.SetActive(true);
        }
    }
    public void Close()
    {
        if (m_Camera != null)
        {
            m_Camera.enabled = false;
        }
        if (m_HexagonMap != null && m_HexagonMap.gameObject.activeInHierarchy)
        {
            m_HexagonMap.gameObject.SetActive(true);
        }
    }
    public bool InitFinish()
    {
        // Always reports ready, so the mask over the map scene is hidden without waiting.
        return true;
    }
    public void SetMsg(string _Msg)
    {
        if (m_HexagonMap != null && m_HexagonMap.EventManager != null)
        {
            m_HexagonMap.EventManager.EventFinishCall(_Msg);
        }
    }
}
