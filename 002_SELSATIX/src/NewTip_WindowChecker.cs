/*
 * Polls the saver each physics step for whether KeyName's category has markers, and sends
 * CheckNewSign to this object's components when that answer changes. Disabling the object while
 * markers were showing clears the category.
 */
using UnityEngine;

/// <summary>
/// 每个窗体上检查红点消失与否的功能组件
/// 在脚本窗体面板上添加此脚本关联上对应的窗体符号就可以了
/// </summary>
public class NewTip_WindowChecker : MonoBehaviour
{
    public string KeyName;
    //当前的显示状态
    bool CurrentState;
    void FixedUpdate()
    {
        if (null != NewTipSystemSaver.Instance)
        {
            bool _State = NewTipSystemSaver.Instance.CheckSymbolIsNew(KeyName);

            if (_State != CurrentState)
            {
                CurrentState = _State;

                gameObject.SendMessage("CheckNewSign", SendMessageOptions.DontRequireReceiver);

            }
        }
    }


    public void OnDisable()
    {
        if (CurrentState)
        {
            NewTipSystemSaver.Instance.ClearNewSave(KeyName);
        }

    }

}
