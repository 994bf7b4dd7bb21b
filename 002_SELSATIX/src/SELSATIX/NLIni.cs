/*
 * Holds named values of type nill parsed from text. The text is split into entries on one
 * separator character, and each entry goes through NLString.KeyValue. Entries with an empty key
 * are dropped, and a later duplicate of a key overwrites the earlier one. ToString writes the
 * entries back as key=value pairs, each followed by the separator.
 */
namespace SELSATIX
{
    using System;
    using System.Collections.Generic;

    public class NLIni
    {
        public char LineSpliter;
        protected Dictionary<string, nill> IniItems;

		public NLIni()
		{
			LineSpliter = '#';
			IniItems = new Dictionary<string, nill>();
		}

        public NLIni(char L)
        {
            LineSpliter = L;
			IniItems = new Dictionary<string, nill>();
        }

        public NLIni(string _text, char _linesplit)
        {
			// This constructor keeps '#' as LineSpliter whatever _linesplit is. _linesplit only
			// splits this one text, so a later ReadFromString(string) splits on '#'.
			LineSpliter = '#';
			IniItems = new Dictionary<string, nill>();
            this.ReadFromString(_text, _linesplit);
        }

        public nill this[string _key]
        {
            get
            {
                if (IniItems.ContainsKey(_key))
                {
                    return this.IniItems[_key];
                }
                // Reading a missing key gives default(nill) and does not add the key.
                return default(nill);
            }
            set
            {
                if (IniItems.ContainsKey(_key))
                {
                    this.IniItems[_key] = value;
                }
                else
                {
                    this.IniItems.Add(_key, value);
                }
            }
        }

        public KeyValuePair<string, nill>[] AsArray
        {
            get
            {
                KeyValuePair<string, nill>[] pairArray = new KeyValuePair<string, nill>[this.IniItems.Keys.Count];
                Dictionary<string, nill>.KeyCollection.Enumerator enumerator = this.IniItems.Keys.GetEnumerator();
                for (int i = 0; i < this.IniItems.Keys.Count; i++)
                {
                    enumerator.MoveNext();
                    pairArray[i] = new KeyValuePair<string, nill>(enumerator.Current, this.IniItems[enumerator.Current]);
                }
                return pairArray;
            }
        }

        public Dictionary<string, nill> AsDictionary
        {
            get
            {
                // This is the live dictionary, not a copy, so changes made through it change this
                // ini; AsArray returns a snapshot instead.
                return this.IniItems;
            }
        }

        private void Genarare(string[] _lines)
        {
            // Clearing first makes each ReadFromString replace the earlier content instead of
            // merging with it.
            this.IniItems.Clear();
            for (int i = 0; i < _lines.Length; i++)
            {
                KeyValuePair<string, string> _kvp = NLString.KeyValue(_lines[i]);
                if (!string.IsNullOrEmpty(_kvp.Key))
                {
                    string key = _kvp.Key;
                    // replace the same k
                    if (this.IniItems.ContainsKey(key))
                    {
                        this.IniItems[key] = _kvp.Value;
                    }
                    else
                    {
                        // The string value becomes a nill through an implicit conversion that nill
                        // has to define for this to compile.
                        this.IniItems.Add(key, _kvp.Value);
                    }
                }
            }
        }

        public void ReadFromString(string _text, char _linesplit)
        {
            // Removing carriage returns lets Windows line endings split cleanly when the separator
            // is '\n'.
            _text = _text.Replace("\r", string.Empty);
            string[] _lines = _text.Split(_linesplit);
            Genarare(_lines);
        }

        public void ReadFromString(string _text)
        {
            this.ReadFromString(_text, this.LineSpliter);
        }
		
		public override string ToString ()
		{
			return ToString('\n');
		}

		public virtual string ToString(char _split)
		{
			string str = string.Empty;
			foreach (KeyValuePair<string, nill> _kvp in this.IniItems)
			{
				// Every entry, the last one included, is followed by _split. With the default,
				// {a=1, b=2} gives "a=1\nb=2\n", and an empty ini gives an empty string.
				str = str + _kvp.Key + "=" + _kvp.Value.AsString + _split;
			}
			return str;
		}
    }
}
