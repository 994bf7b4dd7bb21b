/*
 * Each time it is enabled, shows GlobalClass.GlobalUID after an "ID:" prefix.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_Setting_Window_ID_Display : MonoBehaviour {

    public Text idText;

    void OnEnable()
    {
        idText.text = "ID:" + GlobalClass.GlobalUID;
        return;
    }
}
