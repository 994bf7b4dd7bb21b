/*
 * Shows the result of three team battles and rebuilds on every enable. For each slot i it lights
 * flag 2i when BattleGroundLogic.TeamWinningFlag[i] is true and flag 2i+1 otherwise. It builds one
 * line per slot from the attacker team's hero count and fight force for that slot plus the winning
 * side, and passes the three lines to battleWin_Text.
 */
using UnityEngine;

public class DALMELIN_WinBattleWin : MonoBehaviour
{
	public DALMELIN_BattleWin_Text battleWin_Text;
	public GameObject[] WinLoseFlag = new GameObject[6];
	void OnEnable ()
	{
		Init ();
	}
	public void Init()
	{
		// All six are hidden first so flags from an earlier showing don't stay lit; with
		// TeamWinningFlag {true, false, true}, flags 0, 3 and 4 end up active.
		for (int i = 0; i < 6; i++) {
			WinLoseFlag[i].SetActive(false);
		}
		string[] str = new string[3];
		if (BattleGroundLogic.TeamWinningFlag[0] == true) {
			str[0] = "队伍一的人数： " + TeamPVPLogic.AttackerTeam.HeroesDataList[0].Count.ToString() + "  队伍的总战力：" + TeamPVPLogic.AttackerTeam.TeamFightForce[0].ToString() + "  攻击方取得胜利";
			WinLoseFlag[0].SetActive (true);
		} else {
			str[0] = "队伍一的人数： " + TeamPVPLogic.AttackerTeam.HeroesDataList[0].Count.ToString() + "  队伍的总战力：" + TeamPVPLogic.AttackerTeam.TeamFightForce[0].ToString() + "  防守方取得胜利";
			WinLoseFlag[1].SetActive (true);
		}
		if (BattleGroundLogic.TeamWinningFlag[1] == true) {
			str[1] = "队伍一的人数： " + TeamPVPLogic.AttackerTeam.HeroesDataList[1].Count.ToString() + "  队伍的总战力：" + TeamPVPLogic.AttackerTeam.TeamFightForce[1].ToString() + "  攻击方取得胜利";
			WinLoseFlag[2].SetActive (true);
		} else {
			str[1] = "队伍一的人数： " + TeamPVPLogic.AttackerTeam.HeroesDataList[1].Count.ToString() + "  队伍的总战力：" + TeamPVPLogic.AttackerTeam.TeamFightForce[1].ToString() + "  防守方取得胜利";
			WinLoseFlag[3].SetActive (true);
		}
		if (BattleGroundLogic.TeamWinningFlag[2] == true) {
			str[2] = "队伍一的人数： " + TeamPVPLogic.AttackerTeam.HeroesDataList[2].Count.ToString() + "  队伍的总战力：" + TeamPVPLogic.AttackerTeam.TeamFightForce[2].ToString() + "  攻击方取得胜利";
			WinLoseFlag[4].SetActive (true);
		} else {
			str[2] = "队伍一的人数： " + TeamPVPLogic.AttackerTeam.HeroesDataList[2].Count.ToString() + "  队伍的总战力：" + TeamPVPLogic.AttackerTeam.TeamFightForce[2].ToString() + "  防守方取得胜利";
			WinLoseFlag[5].SetActive (true);
		}
		battleWin_Text.UpdateText (str);
	}
}
