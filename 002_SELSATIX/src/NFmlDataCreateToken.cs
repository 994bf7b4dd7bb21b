/*
 * Parses comma-separated formula text into a dictionary of NFormulaData keyed by formula_symbol,
 * spreading the work over several frames. InitData stores the text and arms an iterator. Update
 * advances that iterator once per frame; when it ends, Update sets IsFinish and disables the
 * component. Callers poll IsFinish before they read Data or call FindData.
 */
using System.Collections.Generic;
using SELSATIX;
using UnityEngine;
using System.Collections;

public class NFmlDataCreateToken : MonoBehaviour 
{
    private Dictionary<string, NFormulaData> m_DataDict = new Dictionary<string, NFormulaData>();

    public Dictionary<string, NFormulaData> Data
    {
        get { return m_DataDict; }
    }

    private string m_Data;

    IEnumerator m_Runner = null;

    public void InitData(string _sData)
    {
        m_Data = _sData;

        m_Runner = __InitData();

        // Re-enabling is needed because Update disables the component when a run finishes.
        enabled = true;

        m_InitFinish = false;
    }

    bool m_InitFinish = false;
    public bool IsFinish
    {
        get { return m_InitFinish; }
    }

    void Update()
    {
        if (m_Runner != null)
        {
            if (!m_Runner.MoveNext())
            {
                m_Runner = null;

                m_InitFinish = true;

                enabled = false;
            }
        }
    }

    IEnumerator __InitData()
    {
        // The separator is assigned through the NLTable class, so it applies to every table parsed
        // afterwards, not only this one.
        NLTable.CharSplit = ',';

        NLTable datatable = new NLTable(m_Data, '\n');

        int ntmpCount = 0;
        if (m_DataDict == null)
        {
            m_DataDict = new Dictionary<string, NFormulaData>();
        }

        m_DataDict.Clear();

        foreach (NTRow Item in datatable.Rows)
        {
            NLIni ini = Item.ToIni();
            
            NFormulaData datatoken = NLSerialer.DeSerial<NFormulaData>(ini);

            // When two rows share a symbol, the first row is kept and later rows are dropped.
            if (!m_DataDict.ContainsKey(datatoken.formula_symbol))
            {
                m_DataDict.Add(datatoken.formula_symbol, datatoken);
                datatoken.m_Createded = false;
            }

            ntmpCount++;
            // Yields after every 30 rows. With 75 rows, the first Update parses rows 1–30, the
            // second 31–60, and the third 61–75 and finishes.
            if (ntmpCount % 30 == 0)
            {
                yield return null;
            }

        }
    }

    public NFormulaData FindData(string _Symbol)
    {
        // Returns null for a null or empty symbol, or for one that has not been loaded.
        if (string.IsNullOrEmpty(_Symbol))
            return null;

        NFormulaData ret_data = null;

        if (!m_DataDict.TryGetValue(_Symbol, out ret_data))
        {
            ret_data = null;
        }

        return ret_data;
    }

}
