/*
 * On scene start, adds any amount saved under the "delete_diamond" preference to the account's
 * "diamond" save data, then deletes the key so the amount is applied once.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class JW_Check_Diamond : MonoBehaviour {


	void Start () {
		if (PlayerPrefs.HasKey ("delete_diamond")) {
			int n_Add_Diamond = PlayerPrefs.GetInt ("delete_diamond");
			print ("n_Add_Diamond   :  "+n_Add_Diamond);
			NFrame.Account.Role.AddSaveData("diamond", n_Add_Diamond);
			PlayerPrefs.DeleteKey ("delete_diamond");
		}
	}

	void Update () {
	
	}
}
