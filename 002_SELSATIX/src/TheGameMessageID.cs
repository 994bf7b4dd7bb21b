/// <summary>
/// Tip and team panel message ids; the values are the ids their senders post.
/// </summary>
public enum TheGameMessageID
{
    ReTip_ItemNeed = TPIMessage.NeedItemLow,
    ReTip_HeroteamFull = TPIMessage.HeroTakeFull,
    ReTip_WorkerAdd = TPIMessage.WorkerNumLow,
    ReTip_CostNoEnough = 11763,
    ReTip_PackNoSpace = 21764,      // NExpeditionPacket posts 21764 when the bag is full
    ReTip_UnPickItem = TPIMessage.BattleItemNeedPickUp,
    ReTip_Needfoodchunk = TPIMessage.BreadNotHave,
    ReTip_NohaveHero = TPIMessage.DonotHaveHero,
    ReTip_Needfoodchunk_map = TPIMessage.BreadNotHave_Map,

    SetTeamNodeOwner = TPIMessage.TPI_SetTeamNodeOwner,
    SetTeamNodeState = TPIMessage.TPI_SetTeamNodeOwnerState,
    AddTeamBattleAmont = TPIMessage.TPI_AddTeamBattleClassNum,
    SubTeamBattleAmont = TPIMessage.TPI_SubTeamBattleClassNum,
    TeamDeatRecord = TPIMessage.TPI_AddTeamDeadInfo,
    OpenRaidBattlePVPState = TPIMessage.TPI_SetBossMessageOwner,
    SetTeamNodeVS = 12001,
    ERF_GroupTeamDps = 12002,
    SendEventMessageOpen = 12003,
}
