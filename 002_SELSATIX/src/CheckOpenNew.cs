/*
 * Shows or hides a red-dot Image each physics step from NewTipSystemSaver's new-flag for KeyName;
 * CloseNewPoint clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新的标记小红点类
/// </summary>
public class CheckOpenNew : MonoBehaviour
{
    /// <summary>
    /// 小红点
    /// </summary>
    public Image New;
    /// <summary>
    /// 要检查的key
    /// </summary>
    public string KeyName;
    /// <summary>
    /// 是否开启子面板凭红点进入游戏
    /// </summary>
    public bool PressEnd;
    void FixedUpdate()
    {
            // Without the saver or the Image the step is skipped and the dot keeps its last state.
            if (New != null && NewTipSystemSaver.Instance != null)
            {
                bool CheckNew = NewTipSystemSaver.Instance.CheckSymbolIsNew(KeyName);
                New.gameObject.SetActive(CheckNew);
            }
    }


    public void CloseNewPoint()
    {
        // Only a visible dot with PressEnd set clears the saved flag.
        if (PressEnd && New != null && New.gameObject.activeInHierarchy && NewTipSystemSaver.Instance != null)
        {
            NewTipSystemSaver.Instance.ClearNewSave(KeyName);
            New.gameObject.SetActive(false);
        }
    }
}
