/*
 * Small parsers for formula text. FmlSymbol splits a "name@level" string and offers strict and
 * loose comparison. FmlItem and FmlProp read ';'-separated "key=value" pairs into a material
 * symbol and count, or into a property type and value. FmlItemGroup collects several bracketed
 * FmlItem strings. Numbers that fail to parse become 0 rather than throwing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 公式标识类
/// </summary>
[Serializable]
public class FmlSymbol
{
    /// <summary>
    /// 原始数据
    /// </summary>
    private string m_Origial;

    /// <summary>
    /// 公式符号
    /// </summary>
    private string m_Symbol;

    /// <summary>
    /// 公式等级
    /// </summary>
    private int m_Level;


    public FmlSymbol(string _OrigialSymbol)
    {
        // A null or empty string leaves Symbol and Original null and Level 0.
        if (string.IsNullOrEmpty(_OrigialSymbol))
            return;

        m_Origial = _OrigialSymbol;
        string[] datas = _OrigialSymbol.Split('@');
        // Example: "sword@3" gives Symbol "sword" and Level 3. "sword" and "sword@x" give Level 0.
        // "@3" keeps Original but leaves Symbol null.
        if (datas == null || datas.Length < 1 || string.IsNullOrEmpty(datas[0]))
            return;

        m_Symbol = datas[0];

        m_Level = 0;
        if (datas.Length > 1 && !int.TryParse(datas[1], out m_Level))
            m_Level = 0;
    }

    public FmlSymbol(string _Symbol, int _level)
    {
        m_Symbol = _Symbol;
        m_Level = _level;
        // Original is rebuilt as name@level, so ("sword", 2) gives "sword@2" and ("sword", -1)
        // gives "sword@-1".
        m_Origial = _Symbol + "@" + _level;
    }

    /// <summary>
    /// 符号数据
    /// </summary>
    public string Symbol
    {
        get { return m_Symbol; }
    }

    /// <summary>
    /// 等级
    /// </summary>
    public int Level
    {
        get { return m_Level; }
    }

    /// <summary>
    /// 原始数据
    /// </summary>
    public string Original
    {
        get { return m_Origial; }
    }

    /// <summary>
    /// 符号相等
    /// </summary>
    /// <param name="_Other"></param>
    /// <returns></returns>
    public  bool SymbolEquals(FmlSymbol _Other)
    {
        if (_Other == null)
            return false;

        return m_Symbol == _Other.Symbol;
    }

    /// <summary>
    /// 等级相等
    /// </summary>
    /// <param name="_Other"></param>
    /// <returns></returns>
    public  bool LevelEqual(FmlSymbol _Other)
    {
        if (_Other == null)
            return false;
        
        return m_Level == _Other.Level;
    }

    /// <summary>
    /// 符号与等级都相等
    /// </summary>
    /// <param name="_Other"></param>
    /// <returns></returns>
    public  bool Equals(FmlSymbol _Other)
    {
        if (_Other == null)
            return false;

        // This is an overload, not an override of object.Equals, so it applies only when the
        // argument's static type is FmlSymbol. Dictionaries and other generic comparers do not use
        // it.
        return m_Level == _Other.Level && m_Symbol == _Other.Symbol;
    }

    /// <summary>
    /// 松散的符号比较
    /// </summary>
    /// <remarks>
    /// 当比较符号为空时，仅比较等级
    /// 当符号等级为负数时，仅比较符号
    /// </remarks>
    /// <param name="_Other"></param>
    /// <returns>当前是否满足比较条件</returns>
    public  bool LooseEquals(FmlSymbol _Other)
    {
        // A null pattern matches anything.
        if (_Other == null)
            return true;

        // An empty pattern symbol skips the name check, and a negative pattern level skips the
        // level check. So ("", 2) matches any name at level 2, and ("sword", -1) matches sword at
        // any level.
        if (!string.IsNullOrEmpty(_Other.Symbol))
        {
            if (m_Symbol != _Other.Symbol)
                return false; 
        }

        if (_Other.Level >= 0)
        {
            if (m_Level != _Other.Level)
                return false; 
        }

        return true;
    }
}


/// <summary>
/// 公式材料类
/// </summary>
[Serializable]
public class FmlItem
{
    public string m_Symbol = string.Empty;
    public int m_Number;

    public FmlItem(string _File)
    {
        if (string.IsNullOrEmpty(_File))
            return;

        // Example: "id=wood;num=5" gives symbol "wood" and number 5. Any key other than num sets
        // the symbol, and a later one overwrites an earlier one. Parts with no '=' are ignored.
        string[] datas = _File.Split(';');
        foreach (var s in datas)
        {
            if (string.IsNullOrEmpty(s))
                continue;

            string[] data = s.Split('=');
            if (data.Length >= 2)
            {
                switch (data[0])
                {
                    case "num":
                        // A non-numeric count becomes 0.
                        if (!int.TryParse(data[1], out m_Number))
                            m_Number = 0;
                        break;
                    default:
                        m_Symbol = data[1];
                        break;
                }
            }
        }
    }
}


/// <summary>
/// 公式材料数据
/// </summary>
[Serializable]
public class FmlItemGroup
{
    public List<FmlItem> m_Items;

    public FmlItemGroup(string _Info)
    {
        // 解析数据类型
        int tmpIndex = 0;
        List<string> dataString = new List<string>();
        // Stops before adding as soon as either bracket is missing after tmpIndex. _Info must not
        // be null.
        while (tmpIndex < _Info.Length)
        {
            int index0 = _Info.IndexOf("[", tmpIndex);
            int index1 = _Info.IndexOf("]", tmpIndex);
            if (index0 < 0 || index1 < 0)
                break;
            if (index1 > index0)
                dataString.Add(_Info.Substring(index0 + 1, index1 - index0 - 1));
            tmpIndex = index1 + 1;
        }

        // 逐个解析组合数据
        m_Items = new List<FmlItem>();
        foreach (var s in dataString)
        {
            if(!string.IsNullOrEmpty(s))
                m_Items.Add(new FmlItem(s));
        }
    }

    public void AddItem(string _Info)
    {
        if(m_Items == null)
            m_Items = new List<FmlItem>();

        // Only the first bracketed part is used. Text missing either bracket is parsed whole, and
        // a ']' before the first '[' adds nothing.
        int index0 = _Info.IndexOf("[");
        int index1 = _Info.IndexOf("]");
        if (index0 >= 0 && index1 >= 0)
        {
            if (index1 > index0)
                m_Items.Add(new FmlItem(_Info.Substring(index0 + 1, index1 - index0 - 1)));
        }
        else
        {
            m_Items.Add(new FmlItem(_Info));
        }
    }
}


/// <summary>
/// 公式影响类
/// </summary>
[Serializable]
public class FmlProp
{
    public string m_Type;
    public int m_Value;

    public FmlProp(string _File)
    {
        if (string.IsNullOrEmpty(_File))
            return;

        // Example: "type=atk;value=10" gives type "atk" and value 10. Keys other than type and
        // value are ignored, and a bad value becomes 0.
        string[] datas = _File.Split(';');
        foreach (var s in datas)
        {
            if (string.IsNullOrEmpty(s))
                continue;

            string[] data = s.Split('=');
            if (data.Length >= 2)
            {
                switch (data[0])
                {
                    case "type":
                        m_Type = data[1];
                        break;

                    case "value":
                        if (!int.TryParse(data[1], out m_Value))
                            m_Value = 0;
                        break;
                }
            }
        }
    }
}
