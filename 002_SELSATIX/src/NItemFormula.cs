/*
 * Parses formula condition text and describes formula searches. FmlCondInfo pulls an id, an
 * optional bracketed detail, a sign and an integer value out of one semicolon-separated condition,
 * and FmlCondInfoGroup splits a string on '&' into such conditions. NFormulaRequire holds a target
 * symbol, a parent and a type plus a hit limit, and collects matching formulas until Full reports
 * the limit reached. NFormulaRequireWithSave holds a list of symbols, and HasSave decides for each
 * formula whether it passes against that list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class FmlCondInfo
{
    public string m_ID = string.Empty;
    public string m_Info = string.Empty;
    public string m_Sign = string.Empty;
    /// <summary>
    /// Stays -1 when no value key is present and becomes -1000 when the value text is not an
    /// integer, so the two cases stay distinguishable.
    /// </summary>
    public int m_Value = -1;

    public FmlCondInfo(string _Info)
    {
        // The text must not be null, since Trim is called before the empty check.
        _Info = _Info.Trim();

        if(string.IsNullOrEmpty(_Info))
        {
            return;
        }

        int _StartIndex = 0;
        int _EndIndex = 0;

        if (_Info.Contains("log"))
        {
            _StartIndex = _Info.IndexOf("log");
            _EndIndex = _Info.IndexOf(";", _StartIndex);
            if (_EndIndex < 0)
            {
                _EndIndex = _Info.Length;
            }
            // Each key's text starts a fixed number of characters past the key, skipping the key
            // and one separator, and ends at the next semicolon or at the end. For
            // "log=kill[boss];sign=>;value=10" this gives "kill[boss]", then m_Info "boss" and
            // m_ID "kill", m_Sign ">" and m_Value 10.
            m_ID = _Info.Substring(_StartIndex + 4, _EndIndex - _StartIndex - 4);
            // Every '=' left in the slice is removed, so a doubled separator does not reach the
            // id.
            m_ID = m_ID.Replace("=",string.Empty);
            m_ID = m_ID.Trim();
        }

        if(!string.IsNullOrEmpty(m_ID) && m_ID.Contains("["))
        {
            _StartIndex = m_ID.IndexOf("[");

            _EndIndex = m_ID.IndexOf("]");
            if (_EndIndex < 0)
            {
                _EndIndex = m_ID.Length;
            }

            m_Info = m_ID.Substring(_StartIndex + 1, _EndIndex - _StartIndex - 1);
            m_ID = m_ID.Substring(0, _StartIndex);
        }

        if (_Info.Contains("sign"))
        {
            _StartIndex = _Info.IndexOf("sign");
            _EndIndex = _Info.IndexOf(";", _StartIndex);
            if (_EndIndex < 0)
            {
                _EndIndex = _Info.Length;
            }
            m_Sign = _Info.Substring(_StartIndex + 5, _EndIndex - _StartIndex - 5);
            m_Sign = m_Sign.Replace("=", string.Empty);
            m_Sign = m_Sign.Trim();
        }

        if(_Info.Contains("value"))
        {
            _StartIndex = _Info.IndexOf("value");
            _EndIndex = _Info.IndexOf(";", _StartIndex);
            if (_EndIndex < 0)
            {
                _EndIndex = _Info.Length;
            }
            string _V = _Info.Substring(_StartIndex + 6, _EndIndex - _StartIndex - 6);
            _V = _V.Replace("=", string.Empty);
            _V = _V.Trim();

            if (!int.TryParse(_V, out m_Value))
            {
                m_Value = -1000;
            }
        }
        
    }

    public bool IsNULL
    {
        get { return string.IsNullOrEmpty(m_ID); }
    }

}


[Serializable]
public class FmlCondInfoGroup
{
    public List<FmlCondInfo> m_CondInfos;

    public FmlCondInfoGroup(string _Info)
    {
        // Null or empty text leaves m_CondInfos null instead of an empty list, so readers must
        // check it.
        if(string.IsNullOrEmpty(_Info))
        {
            return;
        }

        m_CondInfos = new List<FmlCondInfo>();

        string [] _InfoArray = _Info.Split('&');

        foreach(string _I in _InfoArray)
        {
            // Empty pieces from leading, trailing or doubled '&' are skipped; a piece of only
            // spaces still yields a condition whose IsNULL is true.
            if(string.IsNullOrEmpty(_I))
            {
                continue;
            }

            FmlCondInfo _CondInfo = new FmlCondInfo(_I);
            m_CondInfos.Add(_CondInfo);
        }
    }
}
public class NFormulaRequire
{
    /// <summary>
    /// 寻找的符号
    /// </summary>
    public FmlSymbol m_Symbol;
    /// <summary>
    /// 父公式符号,如果没有则为空
    /// </summary>
    public string m_Parent;

    public string m_Type;
    /// <summary>
    /// 命中多少次之后就退出.如果小于等于0表示全部命中.
    /// </summary>
    public int m_BingoTime;
    /// <summary>
    /// 命中的结果.满足我们的需求之后就会退出查找.
    /// </summary>
    public List<NFormula> m_Result;
    public NFormulaRequire(FmlSymbol _Symbol, string _Parent, string _Type)
    {
        m_Symbol = _Symbol;
        m_Parent = _Parent;
        m_Type = _Type;
        m_BingoTime = 0;
        m_Result = new List<NFormula>();
    }

    public NFormulaRequire(string _Symbol, int _Level, string _Parent, string _Type)
    {
        m_Symbol = new FmlSymbol(_Symbol, _Level);
        m_Parent = _Parent;
        m_Type = _Type;
        m_BingoTime = 0; 
        m_Result = new List<NFormula>();
    }

    public NFormulaRequire(FmlSymbol _Symbol, string _Parent, string _Type, int _BingoTime)
    {
        m_Symbol = _Symbol;
        m_Parent = _Parent;
        m_Type = _Type;
        m_BingoTime = _BingoTime;
        m_Result = new List<NFormula>();
    }
    public NFormulaRequire(string _Symbol, int _Level, string _Parent, string _Type, int _BingoTime)
    {
        m_Symbol = new FmlSymbol(_Symbol, _Level);
        m_Parent = _Parent;
        m_Type = _Type;
        m_BingoTime = _BingoTime;
        m_Result = new List<NFormula>();
    }
    /// <summary>
    /// A limit below 1 means no limit, so Full stays false and the search keeps collecting; with a
    /// limit of 3, the third result makes it true.
    /// </summary>
    public bool Full()
    {
        if (m_BingoTime < 1)
        {
            return false;
        }

        return m_Result.Count >= m_BingoTime;
    }
}


public class NFormulaRequireWithSave
{
    /// <summary>
    /// 不会被查出来的公式
    /// </summary>
    public List<FmlSymbol> m_SaveSymbols;

    public string m_Type;

    public List<NFormula> m_Result;

    public NFormulaRequireWithSave(NFormula[] _SaveFmls, string _Parent, string _Type)
    {
        // A null array leaves m_SaveSymbols, m_Type and m_Result all null.
        if (_SaveFmls == null)
        {
            return;
        }

        m_SaveSymbols = new List<FmlSymbol>();

        foreach (NFormula _Fml in _SaveFmls)
        {
            if (_Fml != null)
            {
                m_SaveSymbols.Add(_Fml.m_Symbol);
            }
        }

        m_Type = _Type;
        m_Result = new List<NFormula>();
    }

    public NFormulaRequireWithSave(FmlSymbol [] _Symbols, string _Parent, string _Type)
    {
        m_SaveSymbols = new List<FmlSymbol>();

        m_SaveSymbols.AddRange(_Symbols);

        m_Type = _Type;
        m_Result = new List<NFormula>();
    }

    /// <summary>
    /// Pairs with an empty or null key are dropped; each remaining pair becomes a symbol built from
    /// its key and value.
    /// </summary>
    public NFormulaRequireWithSave(List<KeyValuePair<string,int>> _Symbols, string _Parent, string _Type)
    {
        m_SaveSymbols = new List<FmlSymbol>();

        foreach (KeyValuePair<string, int> _Fml in _Symbols)
        {
            if (!string.IsNullOrEmpty(_Fml.Key))
            {
                m_SaveSymbols.Add(new FmlSymbol(_Fml.Key, _Fml.Value));
            }
        }

        m_Type = _Type;
        m_Result = new List<NFormula>();
    }

    /// <summary>
    /// 检查是否有保存
    /// </summary>
    public bool HasSave(NFormula _Form)
    {
        if(_Form == null)
        {
            return false;
        }

        // A formula with a parent passes only when its parent's symbol is listed and differs from
        // its own symbol; a formula whose parent is not listed fails.
        if(_Form.m_Parent != null)
        {
            foreach(FmlSymbol _Symbol in m_SaveSymbols)
            {
                if(_Symbol.Equals(_Form.m_Parent.m_Symbol) && !_Symbol.Equals(_Form.m_Symbol))
                {
                    return true;
                }
            }

            return false;
        }
        else
        {
            // A formula without a parent passes only when its own symbol is absent from the list.
            foreach (FmlSymbol _Symbol in m_SaveSymbols)
            {
                if (_Symbol.Equals(_Form.m_Symbol))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
