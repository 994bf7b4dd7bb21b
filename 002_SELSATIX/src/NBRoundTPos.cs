using UnityEngine;

public class NBRoundTPos : MonoBehaviour {

    /// <summary>
    /// Marks a spawn point that is set by force.
    /// </summary>
    public bool isTeamPoint ;//是否是强制设置的出生点

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
