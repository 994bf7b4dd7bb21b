/*
 * Turns a UI Button click into a SendMessage named after this GameObject plus "_Click", sent to
 * the GameObject of show. show defaults to a MonoBehaviour on the parent. Reset fills missing
 * references in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class JW_Button : MonoBehaviour {

    public Button button;

    public MonoBehaviour show;

    void Reset() {
        StartBase();
    }

    void StartBase() {
        if (button == null) {
            button = GetComponent<Button>();
        }

        if (show == null && transform.parent != null) {
            show = transform.parent.GetComponent<MonoBehaviour>();
        }
    }

    // Use this for initialization
    void Start() {

        if (button != null) {
            button.onClick.AddListener(On_Button_Click);
        }
    }

    void On_Button_Click() {

        // For an object named Back the message is Back_Click.
        string n_Commond = string.Format("{0}_Click",this.name);

        if (show != null) {
            show.SendMessage(n_Commond);
        }



    }

    // Update is called once per frame
    void Update() {

    }
}
