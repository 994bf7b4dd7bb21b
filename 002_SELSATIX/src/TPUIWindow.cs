/*
 * Window base that looks up the nearest TestUIManager and TP_HeroManager among its parents on
 * first use, caches them, and gives subclasses access through these properties.
 */
using UnityEngine;

/// <summary>
/// 如果可能使用具体的UIWindow
/// 通过该方法获得TestUIManager这个类
/// </summary>
public class TPUIWindow : NIWindow
{
    TestUIManager _owner;

    public TestUIManager UIManager
    {
        get
        {
            if (_owner == null)
            {
                _owner = GetComponentInParent<TestUIManager>();
            }
            return _owner;
        }
    }

    TP_HeroManager _heroMag;
    public TP_HeroManager HeroMag
    {
        get
        {
            if (_heroMag == null)
            {
                _heroMag = GetComponentInParent<TP_HeroManager>();
            }
            return _heroMag;
        }
    }
}
