/// <summary>
/// Data log, share and SDK message ids.
/// </summary>
public enum NMSGConst
{
    MSG_DATALOG = TPIMessage.AddOffLineLog,                                     // TPUI_DataLogInfoWindow reads the DataLog on 11803
    MSG_SDK_CUSTOM_COUNT = TP_SDKMessage.UMSDK_BounsSet,                        // UmengSDKConnecter reads the BunusData on 80003
    MSG_DAILYSHAREGAME = NHexagonMapData.NHexgonMapMessage.AddDiamondforShare,
}
