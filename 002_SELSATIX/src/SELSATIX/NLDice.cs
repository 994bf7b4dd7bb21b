/*
 * Picks random indexes into a list of integer weights, in one of three ways chosen by Model.
 * Settings come from a bracketed, comma-separated key/value string. NLSerialer copies that string
 * into the public fields, and the ';'-separated FactorsString is then parsed into the private
 * Factors array. Dice returns the chosen indexes. It returns null when Count is not positive or no
 * factors are set.
 */
using System;
using System.Collections.Generic;

namespace SELSATIX
{
    [Serializable]
    public class NLDice
    {
        /// <summary>
        /// Upper bound on how many indexes one Dice call returns; zero or less makes Dice return
        /// null.
        /// </summary>
        public int Count;
        public NLDiceModel Model;
		public string FactorsString = string.Empty;
	    private int[] Factors;

        public NLDice()
        {
            Count = 0;
            Model = NLDiceModel.pmTopestInSet;
            FactorsString = string.Empty;
        }

        public NLDice(string _str)
        {
            // Only the text NLString.Between finds between "[" and "]" is parsed. Its entries are
            // split on ',', and their names must match the public field names, because NLSerialer
            // sets fields by name.
            _str = (string)NLString.Between(_str, "[", "]");
            NLIni _SerIni = new NLIni(_str,',');
            NLSerialer.DeSerial<NLDice>(_SerIni, this);
            // Must follow deserialization, because Factors is private and is rebuilt only from
            // FactorsString.
            UpdateFactors();
        }

        public void UpdateFactors()
        {
            if (!string.IsNullOrEmpty(FactorsString))
            {
                String2Factors(FactorsString);
            }
        }

        public void UpdateFactors(int[] _Factors)
        {
            if (_Factors != null && _Factors.Length >= 1)
            {
                Factors = new int[_Factors.Length];
                for (int i = 0; i < _Factors.Length; ++i)
                {
                    Factors[i] = _Factors[i];
                }
            }
        }

        private void String2Factors(string _String)
        {
            // Each ';'-separated entry becomes one factor, and entries that are not integers
            // become 0, so "10;x;30" gives {10, 0, 30}.
            string[] _FactorsString = _String.Split(';');
            if (_FactorsString != null && _FactorsString.Length >= 1)
            {
                Factors = new int[_FactorsString.Length];
                for (int i = 0; i < _FactorsString.Length; ++i)
                {
                    if (!int.TryParse(_FactorsString[i], out Factors[i]))
                    {
                        Factors[i] = 0;
                    }
                }
            }
        }

        public int[] Dice()
        {
            if (Count <= 0 || Factors == null || Factors.Length < 1)
                return null;
            switch (Model)
            {
                case NLDiceModel.pmTopestInSet:
                    return RandInSet(Factors);

                case NLDiceModel.pmByOwn:
                    return RandByOwn(Factors);

                case NLDiceModel.pmFree:
                    return RandOneByOne(Factors);

                default:
                    return new int[1] { 0 };
            }
        }

        private List<KeyValuePair<int, float>> SortByValue(Dictionary<int, float> dict)
        {
            List<KeyValuePair<int, float>> _ret = new List<KeyValuePair<int, float>>();
            if (dict != null)
            {
                _ret.AddRange(dict);
                // Orders the entries so that larger values come first.
                _ret.Sort((kvp1, kvp2) => { return (int)(kvp2.Value - kvp1.Value); });
            }
            return _ret;
        }

		/// <summary>
		/// depand on Faction Settings
		/// 1.if have 2to3  element of Factors settings to be zero
		/// 2.then can have 1~3 element of random indexes
		/// 
		/// this method will offen be used for Fragment Group Random
		/// </summary>
		/// <param name="_factors"></param>
		/// <returns></returns>
		private int[] RandInSet(int[] _factors)
		{
		    // Each index scores NLRandom.Rand(100) times its factor, and the highest scores win,
		    // so a factor of 0 always scores 0. At most Count indexes come back, with no repeats.
		    // With factors {0, 50, 100} and Count 2, index 0 makes the top two only if another
		    // score also comes out 0.
		    Dictionary<int, float> dict = new Dictionary<int, float>();
			for (int i = 0; i < _factors.Length; ++i)
			{
			    // give all chance
			    float val = NLRandom.Rand(100) * _factors[i];
			    dict.Add(i, val);
			}
		    // get the dict uptop factors;

		    int count = dict.Count < Count ? dict.Count : Count;
		    List<KeyValuePair<int, float>> lst = SortByValue(dict);
		    List<int> _indexes = new List<int>();
		    foreach (KeyValuePair<int, float> kvp in lst.GetRange(0, count))
		    {
                _indexes.Add(kvp.Key);
            }

		    return _indexes.ToArray();
		}

		/// <summary>
		/// depand on Faction Settings
		/// 1.if have 2to3  element of Factors settings to be zero
		/// 2.then can have 1~3 element of random indexes
		/// 
		/// this method will offen be used for Item Magic property Random
		/// </summary>
		/// <param name="_factors"></param>
		/// <returns></returns>
		private int[] RandByOwn(int[] _factors)
		{
		    // Each index passes on its own with about factor/100 chance through NLRandom.Bingo, so
		    // a factor of 0 never passes; if nothing passes the result is null.
		    List<int> _results = new List<int>();

			for (int i = 0; i < _factors.Length; ++i)
			{
				if (NLRandom.Bingo(_factors[i] / 100f))
				{
				    _results.Add(i);
				}
			}

		    if (_results == null || _results.Count < 1)
		    {
		        return null;
		    }

		    if (_results.Count > Count)
		    {
		        // When more indexes pass than Count, a non-repeating draw of Count positions in
		        // the passed list keeps Count distinct indexes; three passes with Count 1 keep one
		        // of them.
		        int[] _ranidx = NLRandom.Rand(Count, _results.Count - 1, false);
		        
		        int[] _indexes = new int[_ranidx.Length];
		        for (int i = 0; i < _ranidx.Length; ++i)
		        {
		            _indexes[i] = _results[_ranidx[i]];
		        }

		        return _indexes;
		    }

		    return _results.ToArray();
		}

		private int[] RandOneByOne(int[] _factors)
		{
		    // Makes Count separate weighted draws with NLRandom.DartIn, so an index can repeat and
		    // its chance is its share of the total weight. When the total is zero or less, every
		    // draw returns -1 and is dropped, giving an empty array.
		    List<int> _indexes = new List<int>();
            for (int j = 0; j < Count; ++j)
			{
				int idx = NLRandom.DartIn(_factors);
			    if (idx >= 0 && idx < _factors.Length)
			    {
			        _indexes.Add(idx);
			    }
			}

		    return _indexes.ToArray();
		}
    }
}
