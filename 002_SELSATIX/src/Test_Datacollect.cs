/*
 * Test hook that sends the configured log, info and value through AddLog.
 */
using UnityEngine;

public class Test_Datacollect : NFTest<NGameDataCollector>
{
    public string m_Log;

    public string m_Info;

    public int m_Value;

    protected override void DoTest()
    {
        NGameDataCollector.AddLog(m_Log, m_Info, m_Value);
    }


}
