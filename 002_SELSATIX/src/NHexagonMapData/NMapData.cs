using SELSATIX.U3D.Frame.Utilities;
using SELSATIX.U3D.Frame;

namespace NHexagonMapData
{
    /// <summary>
    /// Position of a neighbouring grid cell plus its type; Key is the value to use when these are
    /// looked up by position.
    /// </summary>
    public class NearGridData
    {
        public int X;
        public int Y;
        public MapNearGridTpye Tpye;
        public NearGridData() { }

        /// <summary>
        /// Built as "X:Y", e.g. X=3, Y=-2 gives "3:-2"; the colon keeps (1,23) and (12,3) from
        /// producing the same key.
        /// </summary>
        public string Key
        {
            get
            {
                return X.ToString() + ":" + Y.ToString();
            }
        }
    }

    /// <summary>
    /// Message codes for the hex map, grouped by hundreds: 610xx map windows, 611xx background
    /// music, 612xx expedition and sharing. A new code must not reuse one already listed here or in
    /// NFMessage.
    /// </summary>
    public class NHexgonMapMessage : NFMessage
    {
        /// <summary>
        /// 打开商店
        /// </summary>
        public const int NHexgonMap_OpenShopMap = 61000;
        /// <summary>
        /// 打开旅店
        /// </summary>
        public const int NHexgonMap_OpenInn = 61001;
        /// <summary>
        /// 打开营火
        /// </summary>
        public const int NHexgonMap_OpenRes = 61002;
        /// <summary>
        /// 英雄饥饿值到0
        /// </summary>
        public const int NHexgonMap_HeroStarveToDeath = 61008;
        /// <summary>
        /// 向地图中的UI发送的消息
        /// </summary>
        public const int NHexgonMapMessageToUI = 61011;
        /// <summary>
        /// 向地图发送的UI消息
        /// </summary>
        public const int UIMessageToNHexgonMap = 61012;
        /// <summary>
        /// 打开掉落的物品界面
        /// </summary>
        public const int OpenDropWindow = 61013;
        /// <summary>
        /// 关闭物品掉落界面
        /// </summary>
        public const int CloseDropWindow = 61014;

        /// <summary>
        /// 更改背景音乐
        /// </summary>
        public const int ChangeBGMAudio = 61100;
        /// <summary>
        /// 关闭背景音乐
        /// </summary>
        public const int CloseBGMAudio = 61101;
        /// <summary>
        /// 打开背景音乐
        /// </summary>
        public const int OpenBGMAudio = 61102;

        /// <summary>
        /// 更改远征军花费内容
        /// </summary>
        public const int UpExpeditionTeamCost = 61200;
        /// <summary>
        /// 更改远征军预览内容
        /// </summary>
        public const int UpExpeditionTeamView = 61201;
        /// <summary>
        /// 分享地图成功，添加钻石数
        /// </summary>
        public const int AddDiamondforShare = 61202;
    }
}
