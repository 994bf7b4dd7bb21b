using System;
/// <summary>
/// 基本回调类型
/// </summary>
/// <param name="_Success">是否成功</param>
public delegate void CallBackFunction(Boolean _Success);
/// <summary>
/// 转换动作回调类型
/// </summary>
/// <param name="_type">转换方式编号</param>
/// <returns>true:将使用look接口,false:将使用moveto接口</returns>
public delegate Boolean CallBackTransEvent(NAType _type);
/// <summary>
/// Callback that receives an NFWay.
/// </summary>
public delegate void CallWayFunc(NFWay way);
