using System;
using System.Collections.Generic;

namespace SELSATIX
{
	
	public static class NLRandom
	{
		private static int AGSEED = 0;
		/// <summary>
		/// Returns a value from 0 to 1 inclusive; the 0..1.049 draw is clamped, so 1.0 comes up
		/// about 5% of the time instead of being as rare as any other value.
		/// </summary>
		public static float Rand()
		{			
			AGSEED+= 33767;
			if (AGSEED > 15707079)
			{
				AGSEED%=15707079;
			}
			// A fresh System.Random is seeded on each call from clock ticks plus a counter that
			// grows by 33767 each time, so rapid calls still get different seeds.
			System.Random rand = new System.Random((int)DateTime.Now.Ticks % 1000 + AGSEED);
			float ret = rand.Next(1050)/1000f;
			if (ret > 1.0f) ret = 1.0f;
			return ret;
		}
		
		/// <summary>
		/// Values run from 0 to _max, and _max itself appears whenever Rand() gives 1.0; a call
		/// with 100 can return 100.
		/// </summary>
		public static int Rand(int _max)
		{
			float _r = _max * Rand();
			return (int) _r;
		}

		/// <summary>
		/// Returns a value from _min up to but not including _max; Rand(0, 2) gives 0 or 1.
		/// </summary>
		public static int Rand(int _min, int _max)
		{
			if (_max <= _min) return _min;
			int _r = _min + (int)((_max - _min) * Rand());
			if (_r >= _max) _r = _max - 1;
			return _r;
		}

	    /// <summary>
	    /// Without repeats, _count is capped by _max and the draw is taken from the pool 0.._max.
	    /// </summary>
	    public static int[] Rand(int _count,  int _max, bool _samable)
	    {
            if (_samable)
            {
                int[] _values = new int[_count];
                for (int i = 0; i < _values.Length; ++i)
                {
                    _values[i] = NLRandom.Rand(_max);
                }
                return _values;
            }
            else // not sameable
            {
                if (_count > _max)
                    _count = _max;

                int[] _values = new int[_count];
                List<int> _bools = new List<int>();

                for (int i = 0; i <= _max; ++i)
                {
                    _bools.Add(i);
                }

                for (int i = 0; i < _count; ++i)
                {
                    int _r = NLRandom.Rand(_bools.Count - 1);
                    _values[i] = _bools[_r];

                    _bools.RemoveAt(_r);
                }
                return _values;
            }
	    }

		
		/// <summary>
		/// 符合要求的机会为 _R
		/// </summary>
		/// <param name="_f0to1"></param>
		/// <returns></returns>
		public static bool Bingo(float _f0to1)
		{
			// Succeeds when the chance times 100 is greater than a roll of 0..100; e.g. 0.3 wins
			// on rolls 0 to 29.
			float _r = Rand(100);
			
			// 30%
			// 30 > 20 Bingo 
			// 30 <= 30 can't
            return _f0to1 * 100 > _r;
		}

	    /// <summary>
	    /// depend on _factors set to return the index
	    /// 
	    /// </summary>
	    /// <param name="_factors">0 to 100</param>
	    /// <returns></returns>
        public static int DartIn(int[] _factors)
        {
            // 统计总值
            int _len = 0;
            if (_factors != null)
            {
                for (int i = 0; i < _factors.Length; ++i)
                {
                    _len += _factors[i];
                }
            }

            if (_len <= 0)
            {
                return -1;
            }
            float _randv = Rand(_len);// get a kick in sum of values
            while (_randv >= _len) _randv = Rand(_len);
            // [0 ~ L) depand on hit the zone by charge
            for (int i = 0; i < _factors.Length; ++i)
            {
                if (_randv < _factors[i])
                {
                    return i;
                }
                else
                {
                    _randv -= _factors[i];
                }
            }
            // did't get in
            return 0;
        }
	}
}
