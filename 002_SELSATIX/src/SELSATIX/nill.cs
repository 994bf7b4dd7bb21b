/*
 * Value type wrapping one string, Content. It converts implicitly from int, string and double and
 * to int, string and float. Numbers are stored as text and parsed again on each read, and equality
 * compares the text.
 */
using System.Runtime.InteropServices;
using System;

namespace SELSATIX
{
	/// <summary>
	/// NLstring 类的一个变量结构，用于节省空间
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	public struct nill
	{
		public string Content;
		//构造函数 不能使用默认构造函数 
		public nill(string _s)
		{
			Content = _s;
		}
		public nill(int _i)
		{
			Content = _i.ToString();
		}
		public nill(double _i)
		{
			Content = _i.ToString();
		}
		public nill(float _i)
		{
			Content = _i.ToString();
		}
		/// <summary>
		/// default(nill) has null Content, which counts as empty.
		/// </summary>
		public bool IsEmpty { get { return string.IsNullOrEmpty(Content); } }
		/// <summary>
		/// 有可能为浮点形式 
		/// </summary>
		public bool IsNumber
		{
			get
			{
				float num = 0.0f;
				// Accepts anything float parsing accepts, so "1.5" and "-3" are numbers and null
				// is not.
				return float.TryParse(Content, out num);
			}
		}
		/// <summary>简化使用ToString() 方法</summary>
		public string AsString { get { return ToString(); } }
		/// <summary> 可能会丢失精度 </summary>
		public int AsInt
		{
			get
			{
				int res = 0;
				if (int.TryParse(Content, out res)) return res;
				// Decimal text is cut to its whole part, "1.5" gives 1; text that is no number at all
				// returns int.MinValue, not zero.
				double dres = 0;
				if (double.TryParse(Content, out dres)) return (int)dres;
				return int.MinValue;
			}
		}
		public float AsFloat
		{
			get
			{
				float res = 0;
				if (float.TryParse(Content, out res)) return res;
				// Text that is null or not a number gives float.MinValue rather than zero.
				return float.MinValue;
			}
		}
		public override bool Equals(object b)
		{
			// Compares Content with b.ToString(), so a nill holding "5" equals the boxed string
			// "5" and new nill(5), and two nills with null Content are equal.
			return b != null && string.Equals(Content, b.ToString());
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public override string ToString()
		{
			return Content;
		}
		public static implicit operator int(nill mc)
		{
			// Goes through AsInt, so text that is not a number becomes int.MinValue without any
			// error.
			return mc.AsInt;
		}
		public static implicit operator string(nill mc)
		{
			return mc.AsString;
		}
		public static implicit operator float(nill mc)
		{
			return mc.AsFloat;
		}
		public static implicit operator nill(int value)
		{
			return new nill(value);
		}
		public static implicit operator nill(string value)
		{
			return new nill(value);
		}
		public static implicit operator nill(double value)
		{
			return new nill(value);
		}

		public static bool operator ==(nill lh, nill rh)
		{
			// Compares through Equals, that is, by the Content text.
			return lh.Equals(rh);
		}
		public static bool operator !=(nill lh, nill rh)
		{
			return !lh.Equals(rh);
		}
	}
}
