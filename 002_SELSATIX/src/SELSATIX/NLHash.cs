/*
 * Builds a Hashtable from arguments read as key, value, key, value. Fewer than two arguments give
 * null, an odd last argument is ignored, and Hashtable.Add throws on a repeated key.
 */
using System.Collections;

namespace SELSATIX
{
    public static class NLHash
    {
        public static Hashtable Hash(params object[] _params)
        {
            // 不支持的参数格式
            if (_params == null || _params.Length < 2)
            {
                return null;
            }

            int _count = (_params.Length) / 2;
            Hashtable _hash = new Hashtable(_count);
            for (int i = 0; i < _count; ++i)
            {
                _hash.Add(_params[i * 2], _params[i * 2 + 1]);
            }

            return _hash;
        }
    }
}
