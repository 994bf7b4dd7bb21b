/// <summary>
/// 窗口宿主
/// </summary>
public interface IWindowOwnerBy
{
    /// <summary>
    /// 窗口的创建者(创建者须持有此接口的实现)
    /// </summary>
    NIWindow Owner
    {
        get;
        set;
    }
    
}
/// <summary>
/// 用户选择器
/// </summary>
/// <typeparam name="T"></typeparam>
public interface IUSelector<T> where T : UnityEngine.Component
{
    NUSelection<T> Selection
    {
        get;
    }
    void CreateSelection();
}
