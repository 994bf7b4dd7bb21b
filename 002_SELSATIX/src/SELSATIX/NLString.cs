/*
 * String helpers that split "key = value" lines, take the text between two markers or on either
 * side of a separator, swap two characters, and randomly interleave one string into another.
 */
using System;
using System.Collections.Generic;

namespace SELSATIX
{
	public static class NLString
	{
		/// <summary>
		/// 分割 Key = Value 的结构 
		/// </summary>
		/// <param name="_line"></param>
		/// <returns></returns>
		public static KeyValuePair<string, string> KeyValue(string _line)
		{
			string key = string.Empty;
			string value = string.Empty;
			int split = _line.IndexOf('=');
			// Only the first '=' splits, and it must not be the first character: "a = b=c" gives
			// ("a", "b=c"), while "=x" or a line with no '=' gives two empty strings.
			if (split > 0)
			{
				key = _line.Substring(0, split);
				key = key.Trim();
				value = _line.Substring(split + 1, _line.Length - split - 1);
				value = value.Trim();
			}
			return new KeyValuePair<string, string>(key, value);
		}

		public static nill Between(this string _str, string _left, string _right)
		{
			int leftPos = _str.IndexOf(_left);
			int rightPos = _str.IndexOf(_right);
			nill res = string.Empty;
			if (rightPos > leftPos && leftPos >= 0)
			{
				// Starts one character past the left marker and ends at the first right marker, so
				// "[abc]" with "[" and "]" gives "abc"; a missing or misordered marker gives an
				// empty result.
				res = _str.Substring(leftPos + 1, rightPos - leftPos - 1);
			}
			return res;
		}

		public static void LeftAndRight(string _str, string _split, out nill _left, out nill _right)
		{
			_left = string.Empty;
			_right = string.Empty;
			int index = _str.IndexOf(_split);
			if (index >= 0)
			{
				_left = _str.Substring(0, index);
				// Splits at the first match and drops one character after it, so "a:b:c" with ":"
				// gives "a" and "b:c"; with no match both stay empty.
				_right = _str.Substring(index + 1, _str.Length - index - 1);
			}
		}

		public static string SwapChar(string _s, int a, int b)
		{
			if (string.IsNullOrEmpty(_s)) return string.Empty;
			if (a < 0 || b < 0) return _s;
			char[] ch = _s.ToCharArray();
			if (a < ch.Length && b < ch.Length && a != b)
			{
				char lid = ch[a];
				ch[a] = _s[b];
				ch[b] = lid;
			}
			return new string(ch);
		}
		/// <summary>
		/// 将 _b 根据随机打乱插入_a 
		/// </summary>
		/// <param name="_a"></param>
		/// <param name="_b"></param>
		/// <returns></returns>
		public static string WeedUpDirect(string _a, string _b)
		{
			if (string.IsNullOrEmpty(_a) && string.IsNullOrEmpty(_b)) return string.Empty;
			if (string.IsNullOrEmpty(_a)) return _b;
			char[] newValue = new char[_a.Length + _b.Length];
			List<char> listRes = new List<char>();
			listRes.AddRange(_a);
			int C0 = 0;
			for (int i = 0; i < _b.Length; i++)
			{
				char cB = _b[i];
				C0 += NLRandom.Rand(0, 2);
				// C0 only grows, so _b keeps its order. Clamping to Count - 1 inserts before the
				// last character, so the last character of _a always stays last: with _a "ab" and
				// _b "x", a step of 0 gives "xab" and a step of 1 gives "axb".
				if (C0 >= listRes.Count) C0 = listRes.Count - 1;
				listRes.Insert(C0, cB);
				C0 += 1;
			}
			return new string(listRes.ToArray());
		}
	}
}
