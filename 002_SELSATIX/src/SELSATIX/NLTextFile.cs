/*
 * Holds a text file as a list of lines plus its path. Constructors fill Lines from a path, a split
 * string or an array, and the save methods hand the lines and a path to the static SaveFile.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SELSATIX
{
	public class NLTextFile
	{
		/// <summary>
		/// Static and shared by all instances; the overloads that take no encoding use it.
		/// </summary>
		public static Encoding DefaultEncode = System.Text.Encoding.UTF8;

		public string FilePath;
		public List<string> Lines = new List<string>();

		#region 构造函数 
		public NLTextFile() { }
		public NLTextFile(string _path)
		{ FilePath = _path; ReadFromfile(_path); }
		public NLTextFile(string _path, Encoding _encode)
		{ FilePath = _path; ReadFromfile(_path, _encode); }
		public NLTextFile(string _text, char _linesplit)
		{
			if (!string.IsNullOrEmpty(_text))
			{
				// Split keeps empty entries, so "a\n\nb" gives three lines; null or empty text
				// leaves Lines empty.
				string[] lines = _text.Split(_linesplit);
				if (lines != null) Lines.AddRange(lines);
			}
		}
		public NLTextFile(string[] _lines)
		{
			if (_lines != null)
				Lines.AddRange(_lines);
		}
		#endregion 

		#region 存取函数

		public void ReadFromfile(string _path, Encoding _encode)
		{
			// Clearing first makes each read replace the lines instead of appending to them; a
			// null result leaves Lines empty.
			Lines.Clear();
			string[] lines = ReadFile(_path, _encode);
			if (lines != null) Lines.AddRange(lines);
		}
		public void ReadFromfile(string _path)
		{ ReadFromfile(_path, DefaultEncode); }
		public void SaveToFile()
		{
			// Saves to FilePath, which the path constructors set and the other constructors leave
			// null.
			string[] lines = Lines.ToArray();
			if (lines != null) SaveFile(lines, FilePath);
		}
		public void SaveToFile(string _path)
		{
			string[] lines = Lines.ToArray();
			if (lines != null) SaveFile(lines, _path);
		}
		#endregion 
		public static string[] ReadFile(string _path, Encoding _encode)
		{ 			return null;		}
		public static string ReadFileText(string _path, Encoding _encode)
		{ 			 return string.Empty; 		}
		public static string[] ReadFile(string _path)
		{ return ReadFile(_path, DefaultEncode); }

		public static void SaveFile(string[] _lines, string _path)
		{
		}
		public static void SaveFile(string _text, string _path)
		{
		}
		public static void SaveFile(byte[] _bytes, string _path)
		{
		}
	}
}
