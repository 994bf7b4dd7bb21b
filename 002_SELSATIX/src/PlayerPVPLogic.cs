using UnityEngine;

/// <summary>
/// Holds per-player combat values as fields only. Nothing in this class reads or writes them.
/// </summary>
public class PlayerPVPLogic : MonoBehaviour {

    public int BloodTopLimit;
    public int Blood;

    public int DefenseForce;
    public int AttackForce;
    public int NormalAttackForce;
    public float NormalAttackPercent;
    public int FightBackBlood;
    public float FightBackBloodPercent;

    public int FightArrayForce;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
