/*
 * Draws an on-screen IMGUI button that grants the current role 10000 each of gold, diamond and
 * seven material entries through AddSaveData. OnGUI can run several times per frame, but
 * GUI.Button returns true only on the click event, so one click grants once.
 */
using UnityEngine;

public class TrapDoor : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}

    public void Trap()
    {
        SELSATIX.U3D.Frame.NFrame.Account.Role.AddSaveData("gold", 10000);
        SELSATIX.U3D.Frame.NFrame.Account.Role.AddSaveData("diamond", 10000);

        SELSATIX.U3D.Frame.NFrame.Account.Role.AddSaveData("material_0_1", 10000);
        SELSATIX.U3D.Frame.NFrame.Account.Role.AddSaveData("material_0_2", 10000);
        SELSATIX.U3D.Frame.NFrame.Account.Role.AddSaveData("material_0_3", 10000);
        SELSATIX.U3D.Frame.NFrame.Account.Role.AddSaveData("material_0_4", 10000);

        SELSATIX.U3D.Frame.NFrame.Account.Role.AddSaveData("material_1_1", 10000);
        SELSATIX.U3D.Frame.NFrame.Account.Role.AddSaveData("material_2_1", 10000);
        SELSATIX.U3D.Frame.NFrame.Account.Role.AddSaveData("material_3_1", 10000);
    }

    void OnGUI()
    {
        if(GUI.Button(new Rect(50f, 200f, 200f, 50f), "Trap"))
        {
            Trap();
        }
    }

    void Update () {
	
	}
}
