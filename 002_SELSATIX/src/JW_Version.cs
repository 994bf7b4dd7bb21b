/*
 * Shows the localized game version in a Text, retrying the lookup up to 10 times, wait_Time
 * seconds apart.
 */
using UnityEngine;
using System.Collections;
using SELSATIX.U3D.Utilities;
using UnityEngine.UI;

public class JW_Version : MonoBehaviour {

    public Text show_Version;

    public string m_Version;

    public float wait_Time = 1f;

    // Use this for initialization
    void Reset() {

        if (show_Version == null) {
            show_Version = GetComponent<Text>();
        }

    }

	// Use this for initialization
	void Start () {

        StartCoroutine(wait_Time_Load());


    }

    IEnumerator wait_Time_Load() {

        // While the lookup returns the key itself, the text is blanked. The first real result is
        // shown and ends the loop, so with wait_Time 1 it gives up after about 10 seconds.
        for (int n_Index = 0; n_Index < 10; n_Index++) {

            yield return new WaitForSeconds(wait_Time);

            m_Version = NLocalize.Text("SystemText_GameVersion");

            if (show_Version != null) {

                if (m_Version != "SystemText_GameVersion") {

                    show_Version.text = m_Version;

                    break;

                } else {
                    show_Version.text = string.Empty;
                }
            }

        }

    }


    // Update is called once per frame
    void Update () {
	
	}
}
