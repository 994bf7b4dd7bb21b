using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// References to the challenge player texts and icon; nothing fills them yet.
/// </summary>
public class JW_Win_Challenges : MonoBehaviour {

    public Text player_Name;
    public Image player_Icon;
    public Text player_Force;
    public Text player_Rank;
    public Text player_Score;
    public Text player_Screenings;
    public Text player_Winrate;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnEnable() {

    }

}
