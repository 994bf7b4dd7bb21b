/*
 * NTRow holds one table row as a map from column name to nill cell. It matches cells to columns by
 * position in its NLTable and can turn the row into an NLIni or into a delimited line in column
 * order. NTColumn only holds a name.
 */
using System.Collections.Generic;

namespace SELSATIX
{
	public class NTColumn
	{
		public string Name;
		public NTColumn() { }
		public NTColumn(string _name)
		{
			Name = _name;
		}
	}

	public class NTRow
	{
		private NLTable mTable;
		public Dictionary<string, nill> Cells = new Dictionary<string, nill>();
		public bool IsEmpty = true; //空行 

		#region 构造函数 
		public NTRow() { }
		public NTRow(NLTable _table)
		{ mTable = _table; }
		public NTRow(NLTable _table, string[] _items)
		{
			mTable = _table;
			if (mTable != null && _items != null)
			{
				for (int i = 0; i < _items.Length; i++)
				{
					// Items past the last column get an empty name and are dropped, and empty
					// items are not stored. With columns code and text and items "k1" and "", only
					// code is set, and IsEmpty becomes false.
					string column = mTable.GetColumn(i);
					if (!string.IsNullOrEmpty(column) && !string.IsNullOrEmpty(_items[i]))
					{
						// A repeated column name overwrites the earlier cell.
						SetColumn(column, _items[i]);
						IsEmpty = false;
					}
				}
			}
		}
		#endregion
		public NLTable Table { get { return mTable; } }
		public nill this[string _column]
		{
			get { return GetColumn(_column); }
			set { SetColumn(_column, value); }
		}

		private string GetText()
		{
			string res = string.Empty;
			foreach (KeyValuePair<string, nill> pair in Cells)
			{
				// Values are joined in the dictionary's order with no separator between them.
				res += pair.Value.AsString;
			}
			return res.Trim();
		}
		public nill GetColumn(string _column)
		{
			if (Cells.ContainsKey(_column)) return Cells[_column];
			else
				return (string)null;
		}
		public void SetColumn(string _column, string _content)
		{
			if (Cells.ContainsKey(_column))
				Cells[_column] = _content;
			else
				Cells.Add(_column, _content);
		}
		/// <summary>
		/// 将NTRow 转换为NLini
		/// </summary>
		/// <returns></returns>
		public NLIni ToIni()
		{
			NLIni res = new NLIni();
			// Needs mTable. Every table column gets an entry, with an empty string for any cell
			// the row lacks.
			for (int i = 0; i < mTable.ColumnCount; i++)
			{
				if (Cells.ContainsKey(mTable.GetColumn(i)))
					res[mTable.GetColumn(i)] = Cells[mTable.GetColumn(i)];
				else
					res[mTable.GetColumn(i)] = string.Empty;
			}
			return res;
		}
		/// <summary>
		/// 返回带 NLTable.CharSplit 分隔符的字符串 
		/// </summary>
		public override string ToString()
		{
			string res = string.Empty;
			for (int i = 0; i < mTable.ColumnCount; i++)
			{
				string column = mTable.GetColumn(i);
				if (i > 0) res += NLTable.CharSplit;
				string value = string.Empty;
				if (Cells.ContainsKey(column)) value = (string)Cells[column];
				if (string.IsNullOrEmpty(value)) value = string.Empty;
				// Separators inside a cell become SplitReplacer so they cannot add columns: with
				// '\t' and ",", "a\tb" is written as "a,b".
				value = value.Replace(NLTable.CharSplit.ToString(), NLTable.SplitReplacer);
				res += value;
			}
			return res;
		}
	}
}
