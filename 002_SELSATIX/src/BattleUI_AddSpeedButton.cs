/*
 * Speed-up button for the battle window, driven by an integer state. Init resets it to state 0 and
 * disables the button. Ten seconds later Active enables it and moves it to state 1, where each
 * click halves the controller's shortInterval. In state 3 a click closes the battle window and
 * shows the challenge UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BattleUI_AddSpeedButton : MonoBehaviour{

    public int state = 0;
    public GameObject BattleWindowUI;
    public GameObject ChallengeUI;
    public Button button;
    public Text text;

    public Battle_Window_TotalController controller;

	// Use this for initialization
	void Start () {
	
	}
    public void Init()
    {
        state = 0;
        button.interactable = false;
        StartCoroutine(Active(10f));
        text.text = "加速";
    }
    void OnEnable()
    {
    }
    
    /// <summary>
    /// After 15 seconds, sets state 3, so the next click leaves the battle window.
    /// </summary>
    IEnumerator ForceExit()
    {
        yield return new WaitForSeconds(15f);

        state = 3;
    }

    IEnumerator Active(float time)
    {
        yield return new WaitForSeconds(time);
        button.interactable = true;

        // The state only rises, so a state already past 1 is not lowered.
        if (state < 1)
        state = 1;
    }

    public void AddSpeed()
    {
        if (state == 0)
        {
            return;
        }
        else if (state == 1)
        {
            // Each click halves the interval again, e.g. 0.8 becomes 0.4, then 0.2.
            controller.shortInterval = controller.shortInterval / 2;
        }
        else if (state == 2)
        {
        }
        else if (state == 3)
        {
			if (!BattleWindowUI)
				BattleWindowUI = transform.parent.parent.gameObject;

            BattleWindowUI.SetActive(false);
            ChallengeUI.SetActive(true);
        }
        else
        {
            Debug.Log("Error");
        }
    }
}
