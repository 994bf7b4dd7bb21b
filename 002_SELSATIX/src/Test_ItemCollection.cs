/*
 * The test adds AddItemCount copies of AddItemSymbol to the owning item collection through
 * AddItem.
 */
using UnityEngine;

public class Test_ItemCollection : NFTest<NItemCollection>
{
    /// <summary>
    /// 添加项目的符号
    /// </summary>
    public string AddItemSymbol;
    /// <summary>
    /// 添加项目的数量
    /// </summary>
    public int AddItemCount;

    protected override void DoTest()
    {
        Owner.AddItem(AddItemSymbol, AddItemCount);
    }
}
