using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// 等待窗口
/// </summary>
public class TpWin_Waiting : NIWindow
{
    public Text show_Wait_Text;

    void Start()
    {
    }

    void Update()
    {

    }
    /// <summary>
    /// on Enable
    /// </summary>
    void OnEnable()
    {
      // Clears leftover status text each time the window is shown again.
      Show_Wait_Text(string.Empty);
    }
    /// <summary>
    ///  显示  标示文字
    /// </summary>
    /// <param name="State_Text"></param>
    public void Show_Wait_Text(string State_Text)
    {

        if (show_Wait_Text != null)
        {
            show_Wait_Text.text = State_Text;
            

        }
    }
}
