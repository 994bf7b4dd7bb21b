/*
 * Declares numeric codes for performance attributes and for how an attribute value is applied;
 * several attribute codes have an extended twin offset by ptExtend.
 */
using SELSATIX.U3D;
using ObteTia;
using TPIData;

namespace ObteTia {
    public enum NAPerformType {
        ptNone = 0,
        ptExtend = 1000,  //扩展属性
        
        MoveSpeed = 5,      //速度
        
        Life = 11,         //HEALTH
        LifeRestory = 12,   //HEALTHREGEN
        HP = 13,           //HP
        
        Attack = 21,
        Denfece = 25,      //DEFEND

        /// <summary>
        /// Each extended twin is its base code plus ptExtend, so dd is 1000 + 25 = 1025, and
        /// subtracting ptExtend gets back the base member.
        /// </summary>
        dd = ptExtend + Denfece,
        
        CritRank = 31,
        cc = ptExtend + CritRank,
        CritMagn = 32,
        
        StandRank = 35,
        sd = ptExtend + StandRank,
        StandMagn = 36,
        StandConvert = 37,
        
        SputterRank = 41,
        st = ptExtend + SputterRank,
        SputterMagn = 42,
        SputterDist = 43,
        
        CrashRank = 45,    //重击几率
        cr = ptExtend + CrashRank,
        CrashMagn = 46,    //重击倍数
        
        KORank = 51,       //击杀几率
        ko = ptExtend + KORank,
        KOConvert = 52,     //击杀转化
        
        PunctureRank = 55, //穿刺几率
        pt = ptExtend + PunctureRank,
        PunctureMagn = 56, //穿刺倍率        
        PunctureOverlay = 57,//穿刺重复
        UniqueEnhance = 101, //附加 吸血
        UniqueCold    = 102, //附加 吸魔
    }

    #region AP Region
    /// <summary>
    /// Region codes fall into point kinds (0 and 1) and factor kinds (10 and 11), one factor going
    /// by base and one by whole.
    /// </summary>
    public enum NAPerformRegion {
        prPointAddition = 0,
        prPointBase = 1,
        prFactorByBase = 10,
        prFactorByWhole = 11,
    }
    #endregion
}
