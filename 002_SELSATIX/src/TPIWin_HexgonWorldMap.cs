/*
 * Runs the map screen's message handling. It turns a fixed set of message IDs into actions: it
 * opens dialog, shop, inn, resource, portal, chapter-goal, battle-result or boss windows, toggles
 * the map and battle-fly panels, or starts a battle. InterestAdd registers the IDs. HandleMessage
 * acts only when the base handler accepts a message; it tries the battle-result path first, then
 * unpacks _Data and _L into an event point or chapter goal plus a point type, then switches on the
 * ID. Every spawned window is a clone of a prefab field, reparented and given zero local position,
 * identity rotation and unit scale. FixedUpdate keeps a debug text showing taken/total expedition
 * members, and the buttons add a random hero or store input text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSATIX.U3D.Frame;


public class TPIWin_HexgonWorldMap : NIWindow
{
    /// <summary>
    /// The prefab fields are templates that handlers clone with GameObject.Instantiate. Most
    /// handlers check the field for null first and do nothing when it is unset.
    /// </summary>
    public TPIWin_DialogHexMapWindow DialogWindow;
    public TPIWin_MapShopWindow ShopWindow;
    public TPIWin_INNWindow INNWindow;
    public TPIWin_GetResourcesWindow ResourcsWindow;
    public TPI_AutoCloseImage RandomBattleImage;
    public TPIWIN_UIBattleResult BattleResultWindow;
    /// <summary>
    /// Not cloned: this existing object is shown on 11301 and hidden on 11302.
    /// </summary>
    public TPIWindow BattleFlyWindow;
    public TPIWin_PortalWindow ProtalWindow;
    public TPIWin_ChapterGoal GoalWindow;
    public UnityEngine.UI.Text TestText;
    /// <summary>
    /// Not cloned: this existing object is hidden on 11301 and shown again on 61014.
    /// </summary>
    public TPIWin_ControlHexagonMap MapMessageWindow;

    /// <summary>
    /// Set only by OnNumInputInputFiled. It keeps the raw input text without parsing it.
    /// </summary>
    private string MemberNum = "0";
    protected override void Awake()
    {
        base.Awake();
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data) {

        // Messages the base class rejects fall through to return false, so none of the handling
        // below runs for them.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {

            // 11304 is tried before the switch. If no result window is set, 11304 reaches the
            // switch, finds no case and still returns true.
            if (IsBattleReulstWindow(_MessageID, _Data))
                return true;

            // _Data holds either an event point or a chapter goal, and _L holds the point type for
            // both. Any other payload leaves both null and the type PT_NONE.
            NHexagonMapData.EventPointInfo eventpoint = null;
            NHexagonMapData.ChapterGoalData tempgoal = null;
            NHexagonMapData.emPointTpye TPointTpye = NHexagonMapData.emPointTpye.PT_NONE;

            if (_Data is NHexagonMapData.EventPointInfo) {

                eventpoint = (NHexagonMapData.EventPointInfo)_Data;
                TPointTpye = (NHexagonMapData.emPointTpye)_L;
            }
            else if(_Data is NHexagonMapData.ChapterGoalData){

                tempgoal = (NHexagonMapData.ChapterGoalData)_Data;
                TPointTpye = (NHexagonMapData.emPointTpye)_L;
            }

            switch (_MessageID)
            {
                // The point type picks the action. A random battle needs an event point, a home
                // point does nothing, and a chapter goal uses tempgoal. Every other type,
                // including PT_NONE, opens the generic dialog with whatever event point arrived.
                case 61011:

                    if (TPointTpye == NHexagonMapData.emPointTpye.PT_RANDOMBATTLE)
                    {
                        if (eventpoint == null)
                            return true;

                        if (RandomBattleImage != null)
                        {
                            // Converting the hero's screen position through the UI camera places
                            // the spawned image over the hero on the canvas.
                            Vector3 pos = NI.Instance.UICamera.ScreenToWorldPoint(NHexagonMapManager.Instance.GetHeroAtScreenPosition());
                            TPI_AutoCloseImage clone = (TPI_AutoCloseImage)GameObject.Instantiate(RandomBattleImage);
                            clone.transform.SetParent(WinCanvas.transform);
                            clone.transform.localPosition = Vector3.zero;
                            clone.transform.localScale = Vector3.one;
                            clone.transform.localRotation = Quaternion.identity;
                            // The world position is set last, so it replaces the zero local
                            // position set above. The parent, scale and rotation resets still
                            // apply.
                            clone.transform.position = pos;
                        }
                        string monsterdata = TPIWin_DialogHexMapWindow.GetMonsterData(eventpoint.data);
                        string scenedata = TPIWin_DialogHexMapWindow.GetSceneData(eventpoint.scence);
                        // The battle string has the form scene:type#monsters, with the type as its
                        // integer value. For example, scenedata "s1", type value 5 and monsterdata
                        // "m1" give "s1:5#m1".
                        string JsonBattle = scenedata + ":" + ((int)TPointTpye) + "#" + monsterdata;

                        TPWorldGameManager.EnterBattle(JsonBattle);
                    }
                    else if (TPointTpye == NHexagonMapData.emPointTpye.PT_PROTAL)
                    {
                        // The clone is parented beside this window, not inside it. The portal
                        // window fills its own list in Awake.
                        TPIWin_PortalWindow clone = (TPIWin_PortalWindow)GameObject.Instantiate(ProtalWindow);
                        clone.transform.SetParent(this.transform.parent);
                        clone.transform.localPosition = Vector3.zero;
                        clone.transform.localRotation = Quaternion.identity;
                        clone.transform.localScale = Vector3.one;
                    }
                    else if (TPointTpye == NHexagonMapData.emPointTpye.PT_HOME)
                    {
             
                    }
                    else if (TPointTpye == NHexagonMapData.emPointTpye.PT_CHAPTERGOAL)
                    {
                        if (GoalWindow != null) {

                            TPIWin_ChapterGoal clone = (TPIWin_ChapterGoal)GameObject.Instantiate(GoalWindow);
                            clone.transform.SetParent(this.transform.parent);
                            clone.transform.localPosition = Vector3.zero;
                            clone.transform.localRotation = Quaternion.identity;
                            clone.transform.localScale = Vector3.one;
                            // tempgoal is null when the payload was an event point instead of a
                            // goal.
                            clone.InitGoalWindow((int)TPointTpye,tempgoal);
                        }
                    }
                    else
                    {
                        TPIWin_DialogHexMapWindow clone = (TPIWin_DialogHexMapWindow)GameObject.Instantiate(DialogWindow);
                        clone.transform.SetParent(this.transform.parent);
                        clone.transform.localPosition = Vector3.zero;
                        clone.transform.localRotation = Quaternion.identity;
                        clone.transform.localScale = Vector3.one;
                        clone.InitData(TPointTpye, eventpoint);

                    }
                    break;
                // The shop is initialised with eventpoint, which is null when the payload was a
                // goal or anything else.
                case 61000:

                    if (ShopWindow != null)
                    {
                        TPIWin_MapShopWindow clone = (TPIWin_MapShopWindow)GameObject.Instantiate(ShopWindow);
                        clone.transform.SetParent(this.transform.parent);
                        clone.transform.localPosition = Vector3.zero;
                        clone.transform.localRotation = Quaternion.identity;
                        clone.transform.localScale = Vector3.one;
                        clone.Init(eventpoint);
                    }
                    break;
                case 61001:

                    if (INNWindow != null)
                    {
                        TPIWin_INNWindow clone = (TPIWin_INNWindow)GameObject.Instantiate(INNWindow);
                        clone.transform.SetParent(this.transform.parent);
                        clone.transform.localPosition = Vector3.zero;
                        clone.transform.localRotation = Quaternion.identity;
                        clone.transform.localScale = Vector3.one;
                        clone.Init(eventpoint);
                    }
                    break;
                case 61002:

                    if (ResourcsWindow != null)
                    {
                        TPIWin_GetResourcesWindow clone = (TPIWin_GetResourcesWindow)GameObject.Instantiate(ResourcsWindow);
                        clone.transform.SetParent(this.transform.parent);
                        clone.transform.localPosition = Vector3.zero;
                        clone.transform.localRotation = Quaternion.identity;
                        clone.transform.localScale = Vector3.one;

                        // The window is filled from whichever payload arrived: the event point if
                        // present, otherwise the goal, which may also be null.
                        if (eventpoint != null)
                        {
                            clone.InitR(eventpoint);
                        }
                        else
                        {
                            clone.InitGoal(tempgoal);
                        }
                    }
                    break;
                // Starting the battle-fly phase hides the map message panel and shows the fly
                // panel. 61014 brings the map panel back.
                case 11301:
                    if(MapMessageWindow!=null)
                        MapMessageWindow.gameObject.SetActive(false);
                    if(BattleFlyWindow!=null)
                        BattleFlyWindow.gameObject.SetActive(true);
                    break;
                // Ending the battle-fly phase hides the fly panel and opens a resource window for
                // the dropped items.
                case 11302:

                    if (BattleFlyWindow != null)
                        BattleFlyWindow.gameObject.SetActive(false);
                    if (ResourcsWindow != null)
                    {
                        TPIWin_GetResourcesWindow clone = (TPIWin_GetResourcesWindow)GameObject.Instantiate(ResourcsWindow);
                        clone.transform.SetParent(this.transform.parent);
                        clone.transform.localPosition = Vector3.zero;
                        clone.transform.localRotation = Quaternion.identity;
                        clone.transform.localScale = Vector3.one;
                        // _Data must be a string here. Another type makes the cast throw
                        // InvalidCastException, and null passes through as null.
                        string dropid = (string)_Data;

                        clone.InitDrop(dropid);

                    }
                    break;
                case 61014:
                    if (MapMessageWindow != null)
                        MapMessageWindow.gameObject.SetActive(true);
                    break;

                // _L carries the battle end state, and only AttackWin is acted on. Any other state
                // just returns true.
                case 11306:
                    NBattle.BattleEndState Endstate = (NBattle.BattleEndState)_L;
                    if (Endstate==NBattle.BattleEndState.AttackWin)
                    {
                        if (_Data == null)
                        {
                            // A win with no payload posts 11307 to IDALL with _L = 2 and returns
                            // before any boss window is considered.
                            NFrame.MessagePool.Add(11307, "window", IDALL, 2, 0, null);
                            return true;
                        }
                        // A win with a payload expects TPBossUnitDeadData. Its own BossDeadWindow
                        // prefab, if set, is cloned as a TPIWin_Store.
                        TPBossUnitDeadData paradata = (TPBossUnitDeadData)_Data;
                        if (paradata.BossDeadWindow != null)
                        { 
                           TPIWin_Store clone = (TPIWin_Store)GameObject.Instantiate(paradata.BossDeadWindow);
                           clone.transform.SetParent(this.transform.parent);
                           clone.transform.localPosition = Vector3.zero;
                           clone.transform.localRotation = Quaternion.identity;
                           clone.transform.localScale = Vector3.one;
                        }
                    }
                    break;
            }
            // Every message the base accepts returns true, even an ID without a case or a branch
            // that did nothing.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only for 11304 when a result window was actually spawned; the raw _Data is
    /// handed to its Init.
    /// </summary>
    private bool IsBattleReulstWindow(int _MessageID,object _Data)
    {
        if (_MessageID == 11304)
        {
            if (BattleResultWindow != null)
            {
                TPIWIN_UIBattleResult clone = (TPIWIN_UIBattleResult)GameObject.Instantiate(BattleResultWindow);
                clone.transform.SetParent(this.transform.parent);
                clone.transform.localPosition = Vector3.zero;
                clone.transform.localRotation = Quaternion.identity;
                clone.transform.localScale = Vector3.one;
                clone.Init(_Data);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Appends to the base class's entries the IDs that the switch and IsBattleReulstWindow test
    /// for.
    /// </summary>
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);

        _ListOfID.Add(61011);
        _ListOfID.Add(61000);
        _ListOfID.Add(61001);
        _ListOfID.Add(61002);
        _ListOfID.Add(11304);
        _ListOfID.Add(11301);
        _ListOfID.Add(11302);
        _ListOfID.Add(61014);
        _ListOfID.Add(11306);

    }

    /// <summary>
    /// Rewrites the text every physics step. For example, 3 taken members out of 5 shows "3/5".
    /// </summary>
    public void FixedUpdate()
    {
        if (TestText != null && NFrame.Account!=null && NFrame.Account.Role!=null) {
            TestText.text = NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeMemberNum + "/" + NFrame.Account.Role.RoleExpeditionTeamPacket.ExpeditionMemberNum;
        }
    }

    public void Onbtn_AddRandomHeroClick(NIButton button)
    {
        if (NResourceManager.Instance != null && NResourceManager.Instance.HeroStaticDic != null)
        {
            List<NHeroData> datas = new List<NHeroData>(NResourceManager.Instance.HeroStaticDic.Values);
            // Random.Range with int arguments excludes the maximum, so index runs from 0 to Count
            // - 1.
            int index = UnityEngine.Random.Range(0, datas.Count);
            NHeroData heroData = datas[index];
            if (NFrame.Account != null && NFrame.Account.Role != null)
            {
                // One copy of the chosen hero's symbol is added to the expedition team packet.
                NFrame.Account.Role.RoleExpeditionTeamPacket.AddHero(heroData.hero_symbol,1);
            }
        }
    }

    public void Onbtn_ChangeMemberClick(NIButton button) {

    }

    public void OnNumInputInputFiled(string text) {

        // Called on each edit with the full current text, so only the latest value is kept.
        MemberNum =  text;
    }

    public void OnNumInputInputEnd(string text) {

        // Only logs the final text; MemberNum is not updated here.
        Debug.Log("end" + text);
    }

}
