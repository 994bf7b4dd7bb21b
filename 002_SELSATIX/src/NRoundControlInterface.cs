/// <summary>
/// 控制启用组件接口,在此定义组件操作规范
/// </summary>
public interface NRoundControlInterface
{
    void ChangePropHealPoint(float HealPoint);
    /// <summary>
    /// Pairs with RemoveActionDeadCallFunc, which takes no round argument.
    /// </summary>
    void AddActionDeadCallFunc(NRound Round);
    void RemoveActionDeadCallFunc();
}
