/*
 * Loads sectioned text from a file path or from a string, then fetches its "ini" and "table"
 * sections through NLSectTextFile's indexer.
 */
using System;

namespace SELSATIX
{
    [Serializable]
    public class NLReport
	{
		public NLIni Ini;
		public NLTable Table;
		public NLReport(string _filepath)
		{
            NLSectTextFile _sectFile = new NLSectTextFile(_filepath);
			Genarate(_sectFile);
		}
		
		public NLReport(string _text, char _linesplit)
		{
            NLSectTextFile _sectFile = new NLSectTextFile(_text, _linesplit);
            Genarate(_sectFile);
		}

		/// <summary>
		/// Each section's closing tag must be present, because the indexer throws when it is
		/// missing.
		/// </summary>
		private void Genarate(NLSectTextFile _file)
		{
            NLTextFile _iniFile = _file["ini"];
            NLTextFile _tableFile = _file["table"];

		}
	}
}
