/*
 * Loads name-to-text pairs from the Resources text asset at ConfigFile. Each line becomes a row
 * that is deserialized into a TPGameTextObject and stored once per name. The indexer returns null
 * for unknown names, and a missing asset leaves the table empty.
 */
using System;
using System.Collections.Generic;
using SELSATIX;

public class TPGameTextConfig
{
    public string ConfigFile = "Config/GameText_CN";
    public Dictionary<string, string> ConfigObjects = new Dictionary<string, string>();

    public string this[string name]
    {
        get
        {
            if (ConfigObjects.ContainsKey(name))
                return ConfigObjects[name];
            return null;
        }
    }
    public void Read()
    {
        UnityEngine.TextAsset asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(ConfigFile);

        if (asset == null)
            return;

        // CharSplit is set through the type, so this comma separator also applies to every later
        // NLTable parse.
        if (!NLTable.CharSplit.Equals(','))
            NLTable.CharSplit = ',';

        NLTable t = new NLTable(asset.text, '\n');

        for (Int32 i = 0; i < t.Rows.Count; i++)
        {
            NLIni _ini = t.Rows[i].ToIni();
            TPGameTextObject aobj = NLSerialer.DeSerial<TPGameTextObject>(_ini);
            AddObject(aobj);
        }
    }

    void AddObject(TPGameTextObject _obj)
    {
        if (_obj.name == null)
        {
            return;
        }
        // The first row with a given name wins; later duplicates and rows without a name are
        // ignored.
        if (!ConfigObjects.ContainsKey(_obj.name))
        {
            ConfigObjects.Add(_obj.name, _obj.text);
        }

    }
}
