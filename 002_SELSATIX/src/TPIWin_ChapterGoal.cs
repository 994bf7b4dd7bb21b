/*
 * Shows one chapter goal in a window and turns either button press into an outcome. InitGoalWindow
 * must run first, because both click handlers read the stored record and type. When the record
 * names a monster, both buttons start a battle. When it names only loot, the second button posts
 * message 61002 and the first just closes. Every branch of both handlers destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class TPIWin_ChapterGoal : NIWindow
{

	NHexagonMapData.ChapterGoalData data;

	public Text Title;
	public Text desc;
	public Text Button1Desc;
	public Text Button2Desc;
	
	int m_Tpye;

	/// <summary>
	/// Prefix of the battle string. With type 2 and monster "m", the string becomes "sc_123:2#m".
	/// </summary>
	string SceneData = "sc_123";

	protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            int msgid = _MessageID;
         
            return true;
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);

    }

	/// <summary>
	/// The type is kept in m_Tpye and goes into the battle string and the loot message. Each text
	/// field is filled only when it is assigned.
	/// </summary>
	public void InitGoalWindow(int _Tpye, NHexagonMapData.ChapterGoalData _data)
	{

        if (_data!=null && _data!=null) {
			data = _data;

			m_Tpye = _Tpye;

			if(Title!=null){
				Title.text = NLocalize.Text(_data.title);
			}

			if(desc!=null){
				desc.text = NLocalize.Text(_data.desc);
			}

			if(Button1Desc!=null){
				Button1Desc.text = NLocalize.Text(_data.button_1);
			}

			if(Button2Desc!=null){
				Button2Desc.text = NLocalize.Text(_data.button_2);
			}




		}
	}

	public void OnBtn_1Click(NIButton button)
	{

		if (!string.IsNullOrEmpty (data.monster)) {
			// Format is scene:type#monster. The monster check comes before the loot check, so a
			// record that has both starts a battle.
			string mosnter = SceneData+":"+m_Tpye+"#"+data.monster;
			
			TPWorldGameManager.EnterBattle (mosnter);
			
			Destroy (gameObject);

            
		} else if (!string.IsNullOrEmpty (data.loot)) {

			

            Destroy(gameObject);
			
		} else {
			Destroy(gameObject);
		}


	}

	public void OnBtn_2Click(NIButton button)
	{
		
		
		if (!string.IsNullOrEmpty (data.monster)) {
			string mosnter = SceneData+":"+m_Tpye+"#"+data.monster;

			TPWorldGameManager.EnterBattle (mosnter);
			
			Destroy (gameObject);

            
		} else if (!string.IsNullOrEmpty (data.loot)) {

            // The type goes in the low argument and the whole goal record goes in the payload.
            // IDALL is the receiver.
            NFrame.AddMessage(61002, name, IDALL, m_Tpye, 0, data);
			Destroy (gameObject);
			
		} else {
			Destroy(gameObject);
		}

	}
}
