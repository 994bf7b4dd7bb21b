using SELSATIX.U3D;

namespace ObteTia {
    /// <summary>
    /// Most codes are multiples of ten, and a variant adds 10000, 20000 or 30000 to a base, e.g.
    /// CPT_RESFIRER 10120 = 10000 + CPT_RESFIREL 120.
    /// </summary>
    public enum TP_CPropType {
        ptNone = 0,
        ptExtend = 10000,//扩展属性
        CPT_STR = 10, //力量
        CPT_INT = 20, //智力
        CPT_DEX = 30, //敏捷

        CPT_HPMAX = 10010, //最大HP
        CPT_ATK = 20010, //物理攻击力
        CPT_SPEED = 180, //机动-触发概率
        CPT_HITR = 80, //命中-触发概率
        CPT_DODGER = 10090,//闪避
        CPT_DEF = 10030, //物理防御力
        CPT_ATKSPD = 50, //攻速
        CPT_RUNSPD = 70, //跑速

        CPT_DOGL = 90, //极限回避
        CPT_BLKL = 100, //盾牌格挡 - 极限回避
        CPT_BLKR = 10100, //盾牌格挡 - 触发机率
        CPT_CRL = 20030, //暴击 - 极限
        CPT_CRR = 30030, //暴击 - 触发机率
        CPT_CRPOWER = 110, //暴击伤害-倍率

        CPT_RESFIREL = 120, //火抗 - 极限
        CPT_RESFIRER = 10120, //火抗 - 触发机率
        CPT_RESCOLDL = 130, //冰抗 - 极限
        CPT_RESCOLDR = 10130, //冰抗 - 触发机率
        CPT_RESTHUNDL = 140, //雷抗 - 极限
        CPT_RESTHUNDR = 10140, //雷抗 - 触发机率
        CPT_RESPOISL = 150, //毒抗 - 极限
        CPT_RESPOISR = 10150, //毒抗 - 触发机率
        CPT_RESHOLYL = 160, //神圣 - 极限
        CPT_RESHOLYR = 10160, //神圣 - 触发机率
        CPT_RESDARKL = 170, //黑暗 - 极限
        CPT_RESDARKR = 10170, //黑暗 - 触发机率

        /// <summary>
        /// 10171 is not a multiple of ten, unlike the other codes here.
        /// </summary>
        CPT_HEL = 10171, //卡牌属性中的健康，服务器不用计算的属性
    }
}
