/*
 * Helper that runs in the editor and at runtime, showing its window only when the window's name
 * matches an open request.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestUIWindow : MonoBehaviour {
    public string m_UIName;
    

    void Reset() {
        m_UIName = gameObject.name;
    }

    public void OnEnable() {
        m_UIName = gameObject.name;
    }

    /// <summary>
    /// A matching window is enabled and sent Show, which may have no receiver; every other window
    /// is disabled.
    /// </summary>
    public void OnOpenWindow(string _Name) {
        if (m_UIName == _Name) {
            gameObject.SetActive(true);
            gameObject.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
        } else {
            gameObject.SetActive(false);
        }
    }
}
