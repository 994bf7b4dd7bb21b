/*
 * Holds three-slot number arrays for the attack formation and the two defence formations, and
 * prints each as a label prefix followed by its three values separated by slashes. UpdateText
 * copies the first three entries of each given array into the fields and then redraws. _UpdateText
 * redraws from the stored values alone.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using UnityEngine.UI;

public class DALMELIN_Challege_FormationTextControl : MonoBehaviour {

    public Text PlayerTeam1Text;
    public Text PlayerTeam2Text;
    public Text PlayerTeam3Text;
    public int [] playerTeam1 = new int[3];
    public int [] playerTeam2 = new int[3];
    public int [] playerTeam3 = new int[3];

    public DALMELIN_Challege_FormationTextControl()
    {
    
    }
    public void UpdateText(int [] team1, int [] team2, int[] team3)
    {
        for (int i = 0; i < 3; i++)
        {
            playerTeam1[i] = team1[i];
        }
        for (int i = 0; i < 3; i++)
        {
            playerTeam2[i] = team2[i];
        }
        for (int i = 0; i < 3; i++)
        {
            playerTeam3[i] = team3[i];
        }

        _UpdateText();
    }

    public void _UpdateText()
    {
        // For playerTeam1 holding {2, 0, 1}, the label shows the prefix followed by 2/0/1.
        PlayerTeam1Text.text = "攻击阵型" + playerTeam1[0] + "/" + playerTeam1[1] + "/" + playerTeam1[2];

        PlayerTeam2Text.text = "防御阵型一" + playerTeam2[0] + "/" + playerTeam2[1] + "/" + playerTeam2[2];
       
        PlayerTeam3Text.text = "防御阵型二" + playerTeam3[0] + "/" + playerTeam3[1] + "/" + playerTeam3[2];
       
    }
}
