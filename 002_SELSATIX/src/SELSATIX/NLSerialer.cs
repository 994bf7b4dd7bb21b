using System;
using System.Reflection;

namespace SELSATIX
{
    public static class NLSerialer
    {
        /// <summary>
        /// T is always a reference type here because of new(), so a new instance is created and
        /// filled from the ini.
        /// </summary>
        public static T DeSerial<T>(NLIni _ini) where T : new()
        {
            T _t = default(T) == null ? new T() : default(T);
            DeSerial<T>(_ini, _t);
            return _t;
        }

        public static void DeSerial<T>(NLIni _ini, T _t) where T : new()
        {
            if (_t == null)
            {
                _t = (default(T) == null ? new T() : default(T));
            }

            FieldInfo[] _finfo = typeof(T).GetFields();

            // Only public fields of type int, float, string or enum are set; a key missing from
            // the ini gives the default nill conversion.
            foreach (FieldInfo _fi in _finfo)
            {
                if (_fi.FieldType.IsEnum)
                {
                    _fi.SetValue(_t, _ini[_fi.Name].AsInt);
                }
                if (_fi.FieldType == typeof(Int32))
                {
                    _fi.SetValue(_t, _ini[_fi.Name].AsInt);
                }
                else if (_fi.FieldType == typeof(float))
                {
                    _fi.SetValue(_t, _ini[_fi.Name].AsFloat);
                }
                else if (_fi.FieldType == typeof(string))
                {
                    _fi.SetValue(_t, _ini[_fi.Name].AsString);
                }
            }
        }

        /// <summary>
        /// Writes only public int, float and string fields; enums are not written, so an enum field
        /// does not round-trip through Serial and DeSerial.
        /// </summary>
        public static NLIni Serial(object _ob)
        {
            NLIni _nii = new NLIni();

            FieldInfo[] _finfo = _ob.GetType().GetFields();
            foreach (FieldInfo _fi in _finfo)
            {
                if (_fi.FieldType == typeof(Int32))
                {
                    _nii[_fi.Name] = (int)_fi.GetValue(_ob);
                }
                if (_fi.FieldType == typeof(float))
                {
                    _nii[_fi.Name] = (double)(float)_fi.GetValue(_ob);
                }
                if (_fi.FieldType == typeof(string))
                {
                    _nii[_fi.Name] = (string)_fi.GetValue(_ob);
                }
            }

            return _nii;
        }
    }
}
