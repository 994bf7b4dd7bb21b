/*
 * Copies values between an NLIni and an object's public fields using reflection, matching each
 * field name to a key. Only int, float and string fields, plus enum fields when reading, are
 * handled; other field types are skipped.
 */
using System;
using System.Reflection;

namespace SELSATIX
{
    public static class NLSerialer
    {
        /// <summary>
        /// T may be a class or a struct; a new instance is created (boxed for a struct) and
        /// filled from the ini.
        /// </summary>
        public static T DeSerial<T>(NLIni _ini) where T : new()
        {
            // The instance is kept in an object box so that FieldInfo.SetValue writes into that
            // box. For a struct, the unboxed copy returned afterwards carries the values.
            object _box = new T();
            SetFields(_ini, typeof(T), _box);
            return (T)_box;
        }

        public static void DeSerial<T>(NLIni _ini, T _t) where T : new()
        {
            if (_t == null)
            {
                _t = (default(T) == null ? new T() : default(T));
            }

            // Fields are written into the instance passed in, so this overload suits class
            // instances such as NLDice, whose constructor passes this.
            SetFields(_ini, typeof(T), _t);
        }

        private static void SetFields(NLIni _ini, Type _type, object _t)
        {
            FieldInfo[] _finfo = _type.GetFields();

            foreach (FieldInfo _fi in _finfo)
            {
                if (_fi.FieldType.IsEnum)
                {
                    // Enum fields are read with AsInt. This check is outside the else-if chain,
                    // but an enum field type never equals Int32, float or string, so each field is
                    // set at most once.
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
                    // The boxed value must be unboxed as float before widening to double, because
                    // unboxing it straight to double would throw.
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
