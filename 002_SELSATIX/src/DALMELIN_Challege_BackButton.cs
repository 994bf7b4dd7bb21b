using UnityEngine;

public class DALMELIN_Challege_BackButton : MonoBehaviour {

    public GameObject ChallengeUI;
    public GameObject MainCityUI;
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Hides the challenge screen and returns to the main city screen.
    /// </summary>
    public void Back()
    {
        ChallengeUI.SetActive(false);
        MainCityUI.SetActive(true);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
