/*
 * Models a unit's stats as four property groups and derives combat values from them. CPT_B, CPT_D
 * and CPT_P hold per-key base, additive and proportional amounts, and a stat reads as (base +
 * additive) × (1 + proportional); Init resets CPT_B from CPT_O. Add and Remove apply annex groups
 * to one of the three groups by region. GenarateAtt and GenarateDef turn the read stats into
 * attack and defence records. TPNewMath.Attack rolls a hit from those records and computes base
 * damage, and TPCProp encodes single properties as text.
 */
using System;
using System.Text;

namespace ObteTia
{
    /// <summary>
    /// 角色属性，其包含了
    /// 角色的基本属性
    /// 附加属性与比例加成
    /// 副属性计算公式：副属性=（基础值 + 附加值） * （1 + 比例加成）
    /// </summary>
    [System.Serializable]
    public class TPAttribute
    {
        public TP_CPropGroup CPT_O;
        public TP_CPropGroup CPT_B;
        public TP_CPropGroup CPT_D;
        public TP_CPropGroup CPT_P;

        public TPAttribute()
        {
        }

        /// <summary>
        /// Keys whose numeric value is below 10000 are read directly: B 100, D 20 and P 0.5 give
        /// (100 + 20) × 1.5 = 180. Keys from 10000 up go to the derived methods below, and any such
        /// key not listed there reads 0.
        /// </summary>
        public float this[TP_CPropType _key]
        {
            get {
                if ((int)_key < 10000)
                {
                    float _base = CPT_B[_key];
                    float _addi = CPT_D[_key];
                    float _prop = CPT_P[_key] + 1;
                    float _full = (_base + _addi) * _prop;
                    return _full;
                }
                switch (_key)
                {
                    case TP_CPropType.CPT_HPMAX: return HPMAX();
                    case TP_CPropType.CPT_DEF: return DEF();
                    case TP_CPropType.CPT_DODGER:return DOGR();
                    case TP_CPropType.CPT_BLKR: return BLKR();
                    case TP_CPropType.CPT_RESFIRER: return RESFIRER();
                    case TP_CPropType.CPT_RESCOLDR: return RESCOLDR();
                    case TP_CPropType.CPT_RESTHUNDR: return RESTHUNDR();
                    case TP_CPropType.CPT_RESPOISR: return RESPOISR();
                    case TP_CPropType.CPT_RESHOLYR: return RESHOLYR();
                    case TP_CPropType.CPT_RESDARKR: return RESDARKR();
                    case TP_CPropType.CPT_HEL: return HEL();
                    case TP_CPropType.CPT_ATK: return ATK();
                    case TP_CPropType.CPT_CRL: return CRL();
                    case TP_CPropType.CPT_CRR: return CRR();
                }
                return 0;
            }
        }

        #region 副属性获取方法
        /// <summary>
        /// Each derived method reads its key through GetExtentPerform with a base addition of 0, so
        /// its result is the same formula applied to that key's own groups.
        /// </summary>
        public float HPMAX()
        {
            float STR = this[TP_CPropType.CPT_STR];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_HPMAX, baseaddi);
        }
        public float HEL()
        {
            return GetExtentPerform(TP_CPropType.CPT_HEL, 0);
        }
        public float ATK()
        {
            float STR = this[TP_CPropType.CPT_STR];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_ATK, baseaddi);
        }
        public float DEF()
        {
            float DEX = this[TP_CPropType.CPT_DEX];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_DEF, baseaddi);
        }
        public float DOGR()
        {
            float DOGL = this[TP_CPropType.CPT_DOGL];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_DODGER, baseaddi);

        }
        public float BLKR()
        {
            float BLKL = this[TP_CPropType.CPT_BLKL];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_BLKR, baseaddi);

        }
        public float CRL()
        {
            float DEX = this[TP_CPropType.CPT_DEX];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_CRL, baseaddi);

        }
        public float CRR()
        {
            float CRL = this[TP_CPropType.CPT_CRL];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_CRR, baseaddi);

        }
        public float RESFIRER()
        {
            float RESFIREL = this[TP_CPropType.CPT_RESFIREL];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_RESFIRER, baseaddi);

        }
        public float RESCOLDR()
        {
            float RESCOLDL = this[TP_CPropType.CPT_RESCOLDL];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_RESCOLDR, baseaddi);

        }
        public float RESTHUNDR()
        {
            float RESTHUNDL = this[TP_CPropType.CPT_RESTHUNDL];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_RESTHUNDR, baseaddi);

        }
        public float RESPOISR()
        {
            float RESPOISL = this[TP_CPropType.CPT_RESPOISL];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_RESPOISR, baseaddi);
        }
        public float RESHOLYR()
        {
            float RESHOLYL = this[TP_CPropType.CPT_RESHOLYL];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_RESHOLYR, baseaddi);

        }
        public float RESDARKR()
        {
            float RESDARKL = this[TP_CPropType.CPT_RESDARKL];
            float baseaddi = 0;
            return GetExtentPerform(TP_CPropType.CPT_RESDARKR, baseaddi);
        }
        /// <summary>
        /// _baseAddi joins the sum before scaling: base addition 10, B 50, D 0 and P 0.2 give 60 ×
        /// 1.2 = 72.
        /// </summary>
        float GetExtentPerform(TP_CPropType _type,float _baseAddi)
        {
            float _base = CPT_B[_type];
            float _addi = CPT_D[_type];
            float _prop = 1 + CPT_P[_type];
            return (_baseAddi + _base + _addi) * _prop;

        }
        #endregion

        #region 加载方法
        /// <summary>
        /// 添加一个属性组
        /// </summary>
        /// <param name="_Values"></param>
        public void Add(TPAAnnexGroup _Values)
        {
            // Entries with a non-positive Type are skipped, the Region picks which group receives
            // the value, and any other region is ignored. Values accumulate, so adding the same
            // group twice doubles its contribution.
            for (int i = 0; i < _Values.Count; i++)
            {

                TPAAnnex m = _Values[i];
                if (m.Type <= 0)
                {
                    continue;
                }
                TPAPerformRegion _r = m.Region;
                switch (_r)
                {
                    case TPAPerformRegion.prPD:
                        {
                            CPT_D[m.Type] += m.Value;
                        }
                        break;
                    case TPAPerformRegion.prPB:
                        {
                            CPT_B[m.Type] += m.Value;
                        }
                        break;
                    case TPAPerformRegion.prPP:
                        {
                            CPT_P[m.Type] += m.Value;
                        }
                        break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// 移除一个属性组
        /// </summary>
        /// <param name="_Values"></param>
        public void Remove(TPAAnnexGroup _Values)
        {
            // Subtracts exactly what Add added for the same entries, so Add followed by Remove of
            // one group returns the groups to their prior values, up to float rounding.
            for (int i = 0; i < _Values.Count; i++)
            {

                TPAAnnex m = _Values[i];
                if (m.Type <= 0)
                {
                    continue;
                }
                TPAPerformRegion _r = m.Region;
                switch (_r)
                {
                    case TPAPerformRegion.prPD:
                        {
                            CPT_D[m.Type] -= m.Value;
                        }
                        break;
                    case TPAPerformRegion.prPB:
                        {
                            CPT_B[m.Type] -= m.Value;
                        }
                        break;
                    case TPAPerformRegion.prPP:
                        {
                            CPT_P[m.Type] -= m.Value;
                        }
                        break;
                    default: break;
                }
            }
        }
        #endregion

        #region 附加&还原方法
        /// <summary>
        /// CPT_O is left intact so that Init can rebuild the base group from it.
        /// </summary>
        public void Clear()
        {
            CPT_B.Clear();
            CPT_D.Clear();
            CPT_P.Clear();
        }
        /// <summary>
        /// After Init the additive and proportional groups are empty, so any annex groups have to
        /// be added after it.
        /// </summary>
        public void Init()
        {
            Clear();
            CPT_B.InitFrom(CPT_O);
        }
        /// <summary>
        /// restrainR defaults to 1 and goes to the TPAttacky constructor with the derived ATK and
        /// the HITR stat, in a record typed as a normal-element Atk.
        /// </summary>
        public TPAttacky GenarateAtt(float restrainR = 1)
        {
            float atk = this[TP_CPropType.CPT_ATK];
            float hitr = this[TP_CPropType.CPT_HITR];
            return new TPAttacky(atk, hitr, TPAttackType.Atk, TPAttackElementTpye.atNormal, restrainR);
        }
        /// <summary>
        /// The defence record receives the derived DEF and DODGER values.
        /// </summary>
        public TPDefency GenarateDef( )
        {
            float def = this[TP_CPropType.CPT_DEF];
            float blkr = this[TP_CPropType.CPT_BLKR];
            float dgr = this[TP_CPropType.CPT_DODGER];
            float rfg = this[TP_CPropType.CPT_RESFIRER];
            float rcr = this[TP_CPropType.CPT_RESCOLDR];
            float rthr = this[TP_CPropType.CPT_RESTHUNDR];
            float rpor = this[TP_CPropType.CPT_RESPOISR];
            float rhlr = this[TP_CPropType.CPT_RESHOLYR];
            float rdkr = this[TP_CPropType.CPT_RESDARKR];
            return new TPDefency(def, dgr);
        }
        #endregion
    }
    /// <summary>
    /// 最小的属性结构
    /// </summary>
    [System.Serializable]
    public class TPCProp
    {
        public TP_CPropType Type;
        public float Value;
        public TPCProp(TP_CPropType _type)
        {
            Type = _type;
            Value = 0;
        }
        public TPCProp(TP_CPropType _type, float _value)
        {
            Type = _type;
            Value = _value;
        }
        public static char EncodeChar = ':';
        /// <summary>
        /// Encodes the property as name, colon, value; CPT_ATK with 12.5 becomes CPT_ATK:12.5 under
        /// a culture that uses a dot for decimals.
        /// </summary>
        public string ToNStr()
        {
            return Type.ToString() + EncodeChar + Value.ToString();
        }
        public static TPCProp CreateFromNStr(string _NStr)
        {
            // Only the first two colon-separated parts are used, so CPT_ATK:12.5:9 yields 12.5;
            // fewer than two parts returns null.
            string[] _arr = _NStr.Split(new char[] { TPCProp.EncodeChar });
            if (_arr == null||_arr.Length<2)
            {
                return null;
            }
            string _type = _arr[0];
            string _value = _arr[1];
            float _temp=0;;
            // The value is parsed with the invariant culture, so a dot is the decimal separator;
            // non-numeric text returns null.
            if (!(float.TryParse(_value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _temp)))
            {
                return null;
            }
            // Enum.Parse accepts member names and numeric strings and throws on anything else; a
            // result of 0 returns null.
            TP_CPropType _cpt = TPNewMath.StrToPT(_type);
            if (_cpt == 0)
            {
                return null;
            }

            return new TPCProp(_cpt, _temp);
        }
    }

    /// <summary>
    /// 攻击状态
    /// </summary>
    [System.Serializable]
    public class TPHurt
    {
        /// <summary>
        /// 攻击类型
        /// </summary>
        public TPAttackType AttTpye;
        /// <summary>
        /// 属性属性
        /// </summary>
        public TPAttackElementTpye ElemTpye;
        /// <summary>
        /// 基础伤害
        /// </summary>
        public float DamgeBase;
        /// <summary>
        /// 硬直
        /// </summary>
        public float Standed;
        /// <summary>
        /// X暴击伤害
        /// </summary>
        public float DamgeCC;
        /// <summary>
        /// 是否命中
        /// </summary>
        public bool isHited;
        /// <summary>
        /// 是否闪避
        /// </summary>
        public bool Dodged;

        public TPHurt()
        {
        }
        /// <summary>
        /// 总伤害
        /// </summary>
        public float Damage
        {
            // Damage sums both parts, so a caller that negates each part also negates the total.
            get
            {
                return DamgeBase + DamgeCC;
            }
        }
        /// <summary>
        /// Writes a single-line summary of the totals, flags and types, separated by semicolons and
        /// tabs.
        /// </summary>
        public override string ToString()
        {
            StringBuilder _sb = new StringBuilder();
            // Integer casts truncate toward zero, so -50.7 prints as -50.
            _sb.AppendFormat("Damage={0}; ", (int)Damage);
            _sb.AppendFormat("\t DamgeCC={0} ;", (int)DamgeCC);
            _sb.AppendFormat("\t Standed={0} ;", Standed);
            _sb.AppendFormat("\t isHited={0} ;", isHited);
            _sb.AppendFormat("\t Dodged={0} ;", Dodged);
            _sb.AppendFormat("\t AttTpye={0} ;", AttTpye);
            _sb.AppendFormat("\t ElemTpye={0} ;", ElemTpye);
            return _sb.ToString();
 
        }

        
    }
    /// <summary>
    /// 防御状态
    /// </summary>
    [System.Serializable]
    public class TPDefency
    {
        /// <summary>
        /// 防御力
        /// </summary>
        public float Def;
        /// <summary>
        /// 闪避概率
        /// </summary>
        public float DOGR;
        public TPDefency()
        {

        }
        public TPDefency(float _def,
            float _dogr)
        {
            Def = _def;
            DOGR = _dogr;
        }
        /// <summary>
        /// Formats the defence and dodge values as tab-led name:value pairs.
        /// </summary>
        public string ToTPStr()
        {
            StringBuilder _sb = new StringBuilder();
            _sb.AppendFormat("\t Def:{0}; ", Def);
            _sb.AppendFormat("\t DOGR:{0}; ", DOGR);
            return _sb.ToString();
        }
    }

    /// <summary>
    /// 伤害计算器
    /// </summary>
    public class TPNewMath
    {
        /// <summary>
        /// 随机数发生器
        /// </summary>
        static System.Random Rand = new System.Random();
        /// <summary>
        /// 将属性结构类型转换为字符串
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        public static string PToStr(TP_CPropType _type)
        {
            return _type.ToString();
        }


        /// <summary>
        /// 将字符串转换为属性类型
        /// </summary>
        /// <param name="_pt"></param>
        /// <returns></returns>
        public static TP_CPropType StrToPT(string _pt)
        {

            return (TP_CPropType)Enum.Parse(typeof(TP_CPropType), _pt);
        }
        /// <summary>
        /// 攻击计算、返回攻击状态
        /// </summary>
        /// <param name="_att">攻击者</param>
        /// <param name="_def">防御者</param>
        /// <returns></returns>
        public static TPHurt Attack(TPAttacky _att, TPDefency _def)
        {
            // AttTpye is copied before the roll, so a miss still reports the attack type.
            TPHurt _hurt = new TPHurt();
            _hurt.AttTpye = _att.Tpye;
            // The hit chance is the attacker's hit rate minus the defender's dodge rate: 0.95 −
            // 0.15 = 0.8.
            _hurt.isHited = Bingo(_att.HitRate - _def.DOGR);
            if (!_hurt.isHited)
            {
                // A miss returns with zero damage and isHited false.
                return _hurt;
            }
            if (_att.Tpye==TPAttackType.Atk)
            {
                // Base damage is (ATK − Def) × restraint rate: (120 − 40) × 1.5 = 120. It goes
                // negative when Def exceeds ATK, and other attack types leave it at 0.
                _hurt.DamgeBase = (_att.ATK-_def.Def)*_att.Restraint_Rate;
            }
            return _hurt;
        }
        /// <summary>
        /// 随机计算、返回随机结果
        /// </summary>
        /// <param name="_rate">概率</param>
        /// <returns></returns>
        public static bool Bingo(float _rate)
        {
            // Next(1, 10000) returns 1 to 9999, so a rate of 0.8 succeeds on 1..8000, 8000 of 9999
            // draws; a rate of 0 never succeeds, and 0.9999 or more always does.
            int _value = Rand.Next(1, 10000);
            return _value <= _rate * 10000;
        }
    }
}
