/*
 * Loads scene index 4 whenever the P key goes down.
 */
using UnityEngine;

public class PVPINBUTTON : MonoBehaviour {
    void Update()
    {
        if ( Input.GetKeyDown(KeyCode.P))
        {
            Application.LoadLevel(4);
        }
    }
}
