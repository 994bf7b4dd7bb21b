/*
 * Toggles store-screen objects for a filter panel and a number picker. Opening the filter hides
 * one group of objects and shows another. Closing with a selection swaps only the selection pair,
 * while closing without one restores both pairs to their closed state. Start resets everything to
 * closed, with the picker hidden.
 */
using UnityEngine;

public class TestUIStoreWindow : MonoBehaviour {
    public GameObject[] m_OpenFliterShowGOs;
    public GameObject[] m_OpenFliterHideGOs;
    public GameObject[] m_SelectFliterShowGOs;
    public GameObject[] m_SelectFliterHideGOs;
    public GameObject m_GetNumberToken;

	// Use this for initialization
	public void Start () {
        OnClickLable(false);
        CloseFliter(false);
    }

    public void OpenFliter() {
        foreach (GameObject go in m_OpenFliterHideGOs) {
            if (go != null) {
                go.SetActive(false);
            }
        }

        foreach (GameObject go in m_OpenFliterShowGOs) {
            if (go != null) {
                go.SetActive(true);
            }
        }
    }

    /// <summary>
    /// With SelectOne true, only the selection groups change, and the open groups stay as
    /// OpenFliter left them.
    /// </summary>
    public void CloseFliter(bool SelectOne) {
        if (SelectOne) {
            foreach (GameObject go in m_SelectFliterHideGOs) {
                if (go != null) {
                    go.SetActive(false);
                }
            }

            foreach (GameObject go in m_SelectFliterShowGOs) {
                if (go != null) {
                    go.SetActive(true);
                }
            }
        } else {
            foreach (GameObject go in m_SelectFliterHideGOs) {
                if (go != null) {
                    go.SetActive(true);
                }
            }

            foreach (GameObject go in m_SelectFliterShowGOs) {
                if (go != null) {
                    go.SetActive(false);
                }
            }

            foreach (GameObject go in m_OpenFliterHideGOs) {
                if (go != null) {
                    go.SetActive(true);
                }
            }

            foreach (GameObject go in m_OpenFliterShowGOs) {
                if (go != null) {
                    go.SetActive(false);
                }
            }
        }
    }

    public void OnClickLable(bool _Open) {
        m_GetNumberToken.SetActive(_Open);
    }
}
