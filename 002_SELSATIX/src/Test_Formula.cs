/*
 * Test component for an NItemCollection owner; its DoTest does nothing with its fields.
 */
using UnityEngine;

public class Test_Formula : NFTest<NItemCollection>
{
    /// <summary>
    /// 添加项目的符号
    /// </summary>
    public string FormulaItemSymbol;

    public int level;

    public NRole bag;

    protected override void DoTest()
    {
    }
}
