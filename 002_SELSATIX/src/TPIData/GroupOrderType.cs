using System.Xml.Serialization;

using UnityEngine;

namespace TPIData {
    /// <summary>
    /// XML序列化必须顺序1，2，3
    /// </summary>
    public enum GroupOrderType
    {
        /// <summary>
        /// Numbering starts at 1, so an unset field holds 0, which matches no member.
        /// </summary>
        Order01 = 1,//普通攻击
        Order02 = 2,//技能
        Order03 = 3,//技能
        Order04 = 4,//技能
        Order05 = 5,//技能
        Order06 = 6,//技能
        Order07 = 7,//技能
        Order08 = 8,//技能


    }

}
