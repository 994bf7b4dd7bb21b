/*
 * Leaves the main city for PvP by hiding the city object and showing the PvP window.
 */
using UnityEngine;
using UnityEngine.UI;
public class DALMELIN_MainCity_PVPButton : MonoBehaviour {
    public GameObject MainCity;
    public GameObject PvPWindow;

    public void PVPIN()
    {
        MainCity.SetActive(false);
        PvPWindow.SetActive(true);
    }
}
