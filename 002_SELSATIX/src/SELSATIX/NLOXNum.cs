/*
 * Converts non-negative integers to and from strings in a number base equal to the length of
 * SAFECHARS. Each character's position in the array is its digit value. NumToStr and StrToNum undo
 * each other for values that fit, and Max gives how many values a fixed length can hold. Random
 * builds strings from the same alphabet.
 */
namespace SELSATIX
{
    using System;

    public class NLOXNum
    {
        public char[] SAFECHARS = new char[] { 
            's', 'P', 'E', 'A', 'w', 'Z', 'x', 'B', 'T', 'F', 'd', 'M', 'f', 'e', 'X', 'h', 'a', 'i', 'Y', 'k', 
            'l', 'R', 'G', 'n', 'U', 'L', 'o', 'Q', 'C', 'c', 'p', 'K', 'q', 'r', 't', 'V', 'u', 'D', 'O', 'm', 'v', 'H', 
            'y', 'W', 'j', 'g', 'I', 'S', 'z', 'N', 'b', 'J'
         };

        public NLOXNum()
        {
        }

        public NLOXNum(char[] _encode)
        {
            // The base follows the new array's length; if a character appears twice, decoding uses
            // its first position.
            SAFECHARS = _encode;
        }

        /// <summary>
        /// With _len greater than zero the result is padded on the left with SAFECHARS[0] and keeps
        /// only the _len lowest digits. With the 52-character default, 52 becomes "Ps" and with
        /// _len 3 it becomes "sPs".
        /// </summary>
        private string GenarateStr(int _num, int _len)
        {
            int length = SAFECHARS.Length;
            int num2 = _num;

            string str = string.Empty;
            // _num must not be negative, because then the loop is skipped and SAFECHARS is read at
            // a negative index. Each pass takes the lowest digit: 53 gives "P" in the loop and
            // another "P" after it, so "PP".
            while (num2 >= length)
            {
                int index = num2 % length;
                str = SAFECHARS[index] + str;
                num2 /= length;
                if ((_len > 0) && (str.Length >= _len))
                {
                    break;
                }
            }
            if ((_len <= 0) || (str.Length < _len))
            {
                str = SAFECHARS[num2] + str;
            }
            if ((_len > 0) && (str.Length < _len))
            {
                int num4 = _len - str.Length;
                for (int i = 0; i < num4; i++)
                {
                    str = SAFECHARS[0] + str;
                }
            }
            return str;
        }

        private int GenarateInt(string _s)
        {
            // A null or empty string decodes as a single zero digit, giving 0.
            if (string.IsNullOrEmpty(_s))
            {
                _s = _s + SAFECHARS[0].ToString();
            }
            int length = SAFECHARS.Length;
            int num2 = _s.Length;
            int num3 = 0;
            for (int i = 0; i < num2; i++)
            {
                char ch = _s[i];
                int index = Array.IndexOf<char>(SAFECHARS, ch);
                if (index < 0)
                {
                    // Characters outside SAFECHARS count as digit 0.
                    index = 0;
                }
                if (index > length)
                {
                    index = 0;
                }
                int num5 = (num2 - i) - 1;
                // Each digit is weighted by the base raised to its distance from the right end, so
                // with the default table "PP" gives 1*52 + 1 = 53.
                num3 += (int)(index * Math.Pow((double)length, (double)num5));
            }
            return num3;
        }

        public string NumToStr(int _num)
        {
            return this.GenarateStr(_num, 0);
        }

        public string NumToStr(int _num, int _len)
        {
            return this.GenarateStr(_num, _len);
        }

        public int StrToNum(string _str)
        {
            return this.GenarateInt(_str);
        }

        public string Random(int _len)
        {
            string str = string.Empty;
            for (int i = 0; i < _len; i++)
            {
                int index = NLRandom.Rand(SAFECHARS.Length);
                // NLRandom.Rand(n) can return n itself when its underlying draw is capped at 1.0,
                // so the index is clamped to the last character.
                if (index >= SAFECHARS.Length)
                {
                    index = SAFECHARS.Length - 1;
                }
                str = str + SAFECHARS[index].ToString();
            }
            return str;
        }

        public int CharValue(char _c)
        {
            return Array.IndexOf<char>(SAFECHARS, _c);
        }

        public bool IsOXChar(char _c)
        {
            int num = this.CharValue(_c);
            return ((num >= 0) && (num < this.OXLength));
        }

        public int OXLength
        {
            get
            {
                return SAFECHARS.Length;
            }
        }

        public int Max(int _len)
        {
            // Number of values a string of _len digits can hold. Max(2) is 2704 with 52
            // characters, so NumToStr(n, 2) round-trips for n from 0 to 2703.
            return (int)Math.Pow((double)SAFECHARS.Length, (double)_len);
        }
    }
}
