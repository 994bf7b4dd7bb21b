/*
 * Parses delimited text into a table. The first line becomes the column names, and each later line
 * becomes an NTRow that matches its cells to those columns by position through this table.
 * ToString writes the table back out with '#' ending each line. CharSplit is static, so changing
 * it changes how every table splits and writes columns; NLocalize sets it to ','.
 */
using System.Collections.Generic;

namespace SELSATIX
{
	public class NLTable
	{
		protected List<string> mColumns = new List<string>();
		protected List<NTRow> mRows = new List<NTRow>();

		#region 构造函数 
		public NLTable() { }
		public NLTable(string _text, char _linesplit, char _columnsplit)
		{
			// Turns the given column separator into tabs, which matches the split in Genarate only
			// while CharSplit is '\t'.
			_text = _text.Replace(_columnsplit, '\t');
			// Removing "\r" lets Windows line endings be split on '\n' without leaving "\r" in the
			// last cell.
			_text = _text.Replace("\r", string.Empty);
			string[] lines = _text.Split(_linesplit);
			if (lines != null && lines.Length > 0) Genarate(lines);
		}
		public NLTable(string _text, char _linesplit)
		{
			_text = _text.Replace("\r", string.Empty);
			string[] lines = _text.Split(_linesplit);
			if (lines != null && lines.Length > 0) Genarate(lines);
		}
		#endregion

		/// <summary>
		/// 默认分隔列的字符
		/// </summary>
		public static char CharSplit = '\t';
		/// <summary>
		/// 单元格内容中的分隔符替换为该字符串
		/// </summary>
		public static string SplitReplacer = ",";

		/// <summary>
		/// 返回行数据，索引方式
		/// </summary>
		public NTRow this[int _index] { get { return GetRow(_index); } }
		public List<NTRow> Rows { get { return mRows; } }
		public int ColumnCount { get { return mColumns.Count; } }
		#region 辅助函数
		private void Genarate(string[] _lines)
		{
			if (_lines.Length > 0)
			{
				string[] items = _lines[0].Split(CharSplit);
				// Header names are added as they are, duplicates included, which AddColumn would
				// not allow.
				GenarateHead(items);
				for (int i = 1; i < _lines.Length; i++)
				{
					items = _lines[i].Split(CharSplit);
					GenarateCell(items);
				}
			}
		}
		private void GenarateHead(string[] _items)
		{
			if (_items != null && _items.Length > 0)
			{
				for (int i = 0; i < _items.Length; i++)
				{
					string head = _items[i];
					mColumns.Add(head);
				}
			}
		}
		private void GenarateCell(string[] _items)
		{
			NTRow row = new NTRow(this, _items);
			// Rows with no non-empty cell, such as a blank trailing line, are dropped, so row
			// indexes need not match line numbers.
			if (!row.IsEmpty) mRows.Add(row);
		}
		#endregion 

		public NTRow GetRow(int _index)
		{
			if (_index < 0 || _index >= mRows.Count) return null;
			return mRows[_index];
		}
		public void AddColumn(string _colname)
		{
			if (mColumns.IndexOf(_colname) < 0)
				mColumns.Add(_colname);
		}

		public string GetColumn(int _index)
		{
			if (_index < 0 || _index >= mColumns.Count) return string.Empty;
			return mColumns[_index];
		}
		/// <summary>
		/// 返回出列表的序列化字符串 '#'表示分行 CharSplit 表示分列 
		/// </summary>
		public override string ToString()
		{
			string res = string.Empty;
			string line = string.Empty;
			foreach (string head in mColumns)
			{
				if (!string.IsNullOrEmpty(line)) line += CharSplit;
				line += head;
			}
			// Every line, the header included, ends with '#': columns a and b with one row 1, 2
			// give "a\tb#1\t2#".
			res = res + line + '#';
			for (int i = 0; i < mRows.Count; i++)
			{
				NTRow row = mRows[i];
				line = row.ToString();
				res = res + line + '#';
			}
			return res;
		}
	}
}
