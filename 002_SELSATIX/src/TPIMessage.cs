/*
 * Integer message IDs that the TPI windows and controls exchange through the NIMessage base; the
 * class holds only constants, with no state or behavior. Values sit in bands of a hundred, such as
 * 11001–11004, 11101–11106, 11201–11208, 11300–11307, 11400–11404 and 11500–11503, followed by
 * single IDs from 11600 up to 11803. Windows add the IDs they want in InterestAdd and switch on
 * them in HandleMessage, so each value here must stay distinct from every other.
 */
using UnityEngine;

public class TPIMessage : NIMessage 
{
	public const int TPI_SetGroupOrderController 	= 11001;
	public const int TPI_SetGroupOrderState 		= 11002;
	public const int TPI_SetColderButtonPercent		= 11003;
	public const int TPI_SetColderNumButtonNubmer	= 11004;

	public const int TPI_SetTeamNodeOwner			= 11101;
	public const int TPI_SetTeamNodeOwnerState		= 11102;
	public const int TPI_AddTeamBattleClassNum		= 11103;
	public const int TPI_SubTeamBattleClassNum		= 11104;
	public const int TPI_AddTeamDeadInfo			= 11105;
	public const int TPI_SubTeamDeadInfo			= 11106;

	/// <summary>
	/// TPIWin_SingleBattleMessage casts the data sent with this ID to TPBossUnit and opens a boss
	/// status window for it.
	/// </summary>
	public const int TPI_SetBossMessageOwner		= 11201;
	public const int TPI_OnBossAIStepChange			= 11202;
	public const int TPI_TipsShow					= 11203;
	public const int TPI_TipShowSkill				= 11204;
	public const int TPI_TipShowCmd					= 11205;
	public const int TPI_CloseWindowShow			= 11206;
	public const int TPI_OpenWindowShow				= 11207;
	public const int TPI_CreatMessageBox			= 11208;
	/// <summary>
	/// Filed just above the 113xx block it shares numbers with. TPIWindow hides its canvas on this
	/// ID before TPI_OnBattleBegin can show it again.
	/// </summary>
	public const int TPI_OnBattleReading			= 11300;

	public const int TPI_OnBattleBegin				= 11301;
	public const int TPI_OnBattleEnd				= 11302;
	public const int TPI_SettlementMessage			= 11303;

	public const int TPI_OnBattle_Win_Window		= 11304;
	public const int TPI_OnBattle_Hero_Del			= 11305;
	public const int TPI_OnBattle_EndState			= 11306;
	public const int TPI_OnBattle_EndBattleState	= 11307;

	public const int TPI_DynamicInitWindowAllReady	= 11400;
	public const int TPI_PlayEffectAniAndAudio		= 11401;
	public const int TPI_HideMask					= 11402;
	public const int TPI_WindowShieldOpen			= 11403;
	public const int TPI_WindowShieldClose			= 11404;

	public const int TPI_SpeakerBegin				= 11500;
	public const int TPI_SpeakerEnd					= 11501;
	public const int TPI_CloseSpeakerCavan			= 11502;
	public const int TPI_TaskCheck					= 11503;

	public const int TPI_RoundOver					= 11600;
	public const int TPI_Garrison_Work_Res			= 11700;
	public const int TPI_BossDeadinfo				= 11710;
	
	public const int TPI_OpenSkillShowWindow		= 11720;
	public const int TPI_UpSkillData				= 11730;

	public const int AddNewData						= 11740;
	//为新手引导开放提示点消息
	public const int OpenNewPoint                   = 11751;
	/// <summary>
	/// Close is numbered one below Open (11750 against 11751), so the pair does not follow
	/// declaration order.
	/// </summary>
	public const int CloseNewPoint                  = 11750;

    public const int NeedItemLow                    = 11760;
    public const int HeroTakeFull                   = 11761;
    public const int WorkerNumLow                   = 11762;
    public const int PacketSpaceLow                 = 11764;
    public const int BattleItemNeedPickUp			= 11765;

    public const int DontHaveUpLoadSaveinfoWithServe = 11766;


    public const int BreadNotHave                   = 11767;
    /// <summary>
    /// 11770 lies outside the 11760–11768 run around it, and 11763 is not used.
    /// </summary>
    public const int BreadNotHave_Map				= 11770;
    //牧羊人上阵人数不足消息
    public const int DonotHaveHero					= 11768;

	public const int BattleHeroMessage				= 11800;//援助战队名称、等级
	public const int SetBattleTime					= 11801;//设置战斗时间
	public const int BattleFinshTimeCountStop		= 11802;//战斗结束计时器暂停

	public const int AddOffLineLog					= 11803;//离线战报

}
