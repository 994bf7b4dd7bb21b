/*
 * Holds serializable combat data: hurt records, stat bonuses with their text encoding, and attack
 * values that combine through operators. TPAAnnex writes itself as type, value and region joined
 * by TPCProp.EncodeChar. TPAAnnexGroup joins those strings with TP_CPropGroup.EncodeChar inside
 * square brackets, and each CreateFromNStr reads back what its ToNStr writes. TPAttacky adds two
 * attacks into one, and dividing by a defence calls TPNewMath.Attack to get a hurt result.
 */
namespace ObteTia

{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using SELSATIX;

    /// <summary>
    /// 战斗相关
    /// </summary>
    [Serializable]
    public class NCHurtCollecter
    {
        protected List<NCHurtRecoder> Recoders = new List<NCHurtRecoder>();

        public void Clear() {
            Recoders.Clear();
        }

        public void Add(object _from, string _spell) {
        }
    }

    [Serializable]
    public class NCHurtRecoder
    {
        public object From;

        public string Spell;

        public DateTime time;

        public NCHurtRecoder() {
        }

        public NCHurtRecoder(object _from, string _spell) {
            From = _from;
            Spell = _spell;
            // Stamps local time at creation; the parameterless constructor leaves time at its
            // default value.
            time = DateTime.Now;
        }
    }

    [Serializable]
    public class TPAAnnex
    {
        public TP_CPropType Type;

        public float Value; // 追加数值

        public TPAPerformRegion Region; //作用范围

        public TPAAnnex() {
        }

        public TPAAnnex(TP_CPropType _type) {
            this.Type = _type;
            this.Value = 0f;
            // A bonus made without a region gets prPD.
            this.Region = TPAPerformRegion.prPD;
        }

        public TPAAnnex(TP_CPropType _type, float _value) {
            this.Type = _type;
            this.Value = _value;
            this.Region = TPAPerformRegion.prPD;
        }

        public TPAAnnex(TP_CPropType _type, float _value, TPAPerformRegion _field) {
            this.Type = _type;
            this.Value = _value;
            this.Region = _field;
        }

        public override string ToString() {
            return this.ToNStr();
        }

        public string ToNStr() {
            return this.Type.ToString() + TPCProp.EncodeChar + this.Value.ToString() + TPCProp.EncodeChar + ((int)this.Region).ToString();
        }

        public static TPAAnnex CreateFromNStr(string _NStr) {
            string[] strarr = _NStr.Split(TPCProp.EncodeChar);
            // At least a type and a value must be present, and a missing region reads as 0. A
            // value or region that does not parse, or a type that maps to ptNone, yields null
            // instead of an exception.
            if (strarr == null || strarr.Length < 2) {
                return null;
            }

            string strType = strarr[0];
            string strValue = strarr[1];
            string strRegion = strarr.Length < 3 ? "0" : strarr[2];

            float value;
            if (!float.TryParse(strValue, out value)) {
                return null;
            }

            int _int;
            if (!int.TryParse(strRegion, out _int)) {
                return null;
            }

            TP_CPropType type = TPNewMath.StrToPT(strType);
            // Any integer is cast, including one that matches no TPAPerformRegion member.
            TPAPerformRegion region = (TPAPerformRegion)_int;
            if (type == TP_CPropType.ptNone) {
                return null;
            }
            return new TPAAnnex(type, value, region);
        }
    }

    [Serializable]
    public class TPAAnnexGroup
    {
        protected List<TPAAnnex> Annexes;

        public TPAAnnexGroup() {
            this.Annexes = new List<TPAAnnex>();
        }

        public int Count {
            get {
                return this.Annexes.Count;
            }
        }

        public TPAAnnex this[int _index] {
            get {
                TPAAnnex _ret;
                // An index out of range returns a new default bonus instead of throwing, and that
                // bonus is not added to the group.
                if (_index >= this.Annexes.Count || _index < 0) {
                    _ret = new TPAAnnex();
                } else {
                    _ret = this.Annexes[_index];
                }

                return _ret;
            }
        }

        public void AddAnnex(TPAAnnex _annex) {
            Annexes.Add(_annex);
        }

        public void Clear() {
            Annexes.Clear();
        }

        public string ToNStr() {
            string _str = string.Empty;

            foreach (TPAAnnex item in Annexes) {
                // Every bonus, the last one included, is followed by the separator. Example:
                // bonuses A and B give "[" + A + sep + B + sep + "]".
                _str = _str + item.ToNStr() + TP_CPropGroup.EncodeChar;
            }

            return string.Format("[{0:s}]", _str);
        }

        public static TPAAnnexGroup CreateFromNStr(string _nstr) {
            TPAAnnexGroup _ret = new TPAAnnexGroup();

            string strValue = SELSATIX.NLString.Between(_nstr, "[", "]");

            string[] strarr = strValue.Split(TP_CPropGroup.EncodeChar);
            // The trailing separator leaves an empty last piece. TPAAnnex.CreateFromNStr returns
            // null for it, so it is skipped, as is any other malformed piece.
            if (strarr == null || strarr.Length < 1) {
                return _ret;
            }

            foreach (string item in strarr) {
                TPAAnnex _annex = TPAAnnex.CreateFromNStr(item);
                if (_annex != null) {
                    _ret.AddAnnex(_annex);
                }
            }

            return _ret;
        }
    }

    [Serializable]
    public class TPAttacky
    {
        public TPAttackType Tpye;

        public TPAttackElementTpye ElemTpye;

        public float HitRate;

        public float ATK;

        public float Restraint_Rate;

        public TPAttacky() {
        }

        public TPAttacky(float _atk, float _hitrate, TPAttackType _type, TPAttackElementTpye _elemType, float _restraintRate) {
            ATK = _atk;
            HitRate = _hitrate;
            Restraint_Rate = _restraintRate;
            Tpye = _type;
            ElemTpye = _elemType;
        }

        public string ToTPStr() {
            StringBuilder str = new StringBuilder();
            // Restraint_Rate is left out of this text.
            str.AppendFormat("\t ATK:{0} " , ATK);
            str.AppendFormat("\t HitRate:{0}; ", HitRate);
            str.AppendFormat("\t Tpye:{0}; ", Tpye);
            str.AppendFormat("\t ElemTpye:{0}; ", ElemTpye);
            return str.ToString();
        }

        public static TPAttacky operator +(TPAttacky A, TPAttacky B) {
            // Type and element flags are combined with bitwise OR, ATK and HitRate are summed, and
            // Restraint_Rate is reset to 1.0 rather than combined. Example: ATK 10 and 5 with hit
            // rates 0.2 and 0.3 give ATK 15 and hit rate 0.5.
            TPAttackElementTpye _ElemTpye = (TPAttackElementTpye)((uint)A.ElemTpye | (uint)B.ElemTpye);
            TPAttackType _Type = (TPAttackType)((uint)A.Tpye | (uint)B.Tpye);
            TPAttacky _att = new TPAttacky(A.ATK + B.ATK, A.HitRate + B.HitRate, _Type, _ElemTpye, 1.0f);
            return _att;
        }

        public static TPHurt operator /(TPAttacky _att, TPDefency _denf) {
            return TPNewMath.Attack(_att, _denf);
        }
    }

}
