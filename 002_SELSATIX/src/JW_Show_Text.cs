/*
 * Waits wait_Time seconds, then looks up the localized text for the key text_smb and writes it to
 * the Text.
 */
using UnityEngine;
using System.Collections;
using SELSATIX.U3D.Utilities;
using UnityEngine.UI;

public class JW_Show_Text : MonoBehaviour {

    public string text_smb;

    public Text show_Text;

    public string text;

    public float wait_Time = 1f;

    // Use this for initialization
    void Start() {

        StartCoroutine("Wait_Time");
        
    }

    IEnumerator Wait_Time() {

        yield return new WaitForSeconds(wait_Time);

        text = NLocalize.Text(text_smb);

        // A result equal to the key is treated as no translation, and the Text keeps what it had.
        if (text != text_smb) {
            if (show_Text != null) {
                show_Text.text = text;
            }
            
        }
        
    }

    void Reset() {

        if (show_Text == null) {
            show_Text = GetComponent<Text>();
        }
    
    }

	// Update is called once per frame
	void Update () {
	
	}
}
