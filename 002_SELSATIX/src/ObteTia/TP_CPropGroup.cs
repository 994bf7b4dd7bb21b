/*
 * Stores one value per property type in a dictionary and converts the whole group to and from
 * bracketed text. Reading a missing key returns 0, and writing adds or overwrites, so TPAttribute
 * can sum and scale keys that were never set.
 */
using System;
using System.Collections.Generic;

namespace ObteTia
{
    [System.Serializable]
    public class TP_CPropGroup
    {
        protected Dictionary<TP_CPropType, float> Performs;
        public static char EncodeChar = ';';

        public TP_CPropGroup()
        {
            Performs = new Dictionary<TP_CPropType, float>();
        }
        public int Count
        {
            get { return Performs.Count; }
        }
        public float this[TP_CPropType _type]
        {
            get
            {
                if (Performs.ContainsKey(_type))
                {
                    return Performs[_type];
                }
                return 0;
            }
            set
            {
                if (Performs.ContainsKey(_type))
                {
                    Performs[_type] = value;
                }
                else
                {
                    Performs.Add(_type, value);
                }
            }
        }

        public void Clear()
        {
            Performs.Clear();
        }
        public void Default()
        {
        }
        /// <summary>
        /// Clears first, so after the copy this group holds exactly the source's keys.
        /// </summary>
        public void InitFrom(TP_CPropGroup _original)
        {
            Clear();
            foreach (KeyValuePair<TP_CPropType, float> _kv in _original.Performs)
            {
                this[_kv.Key] = _kv.Value;
            }
        }

        /// <summary>
        /// ATK 5 and DEF 2 give [CPT_ATK:5;CPT_DEF:2;], trailing semicolon included; entry order
        /// follows dictionary enumeration.
        /// </summary>
        public string ToNStr()
        {
            string str = string.Empty;
           foreach (KeyValuePair<TP_CPropType, float> _kv in this.Performs)
            {
                str += string.Concat(_kv.Key.ToString(), TPCProp.EncodeChar, _kv.Value.ToString(), EncodeChar);
            }
            return string.Format("[{0:s}]",str);
        }
        public static TP_CPropGroup CreateFromNStr(string _nstr)
        {
            TP_CPropGroup _pg = new TP_CPropGroup();
            string _nstrall = SELSATIX.NLString.Between(_nstr, "[","]");
            // The empty piece after the final semicolon has no colon and is dropped by
            // TPCProp.CreateFromNStr, as is any malformed entry; a key that repeats keeps its last
            // value.
            string[] _nstrarry = _nstrall.Split(new char[]{TP_CPropGroup.EncodeChar});
            if (_nstrarry == null || _nstrarry.Length < 1)
            {
                return _pg;
            }
            foreach (var item in _nstrarry)
            {
                // A key name that is not a TP_CPropType member throws out of this loop rather than
                // being skipped.
                TPCProp _cp = TPCProp.CreateFromNStr(item);
                if (_cp!=null)
                {
                    _pg[_cp.Type] = _cp.Value;
                }
            }
            return _pg;
        }

    }
}
