/*
 * Immediate-mode debug panel for the NFMessagePool on the same GameObject. It shows that pool's
 * queue and pool counts and lets a message be typed in and posted. The typed text lives in the
 * string fields between OnGUI calls, because GUILayout.TextField hands back the edited text on
 * every GUI event.
 */
using UnityEngine;

using SELSATIX.U3D.Frame;

public class NFMessagePoolUI : MonoBehaviour
{
    public Vector2 UIPoint = new Vector2();
    protected NFMessagePool Pool;

    private string _ID = string.Empty;
    private string _L = string.Empty;
    private string _H = string.Empty;
    private string _To = string.Empty;
    private string _D = string.Empty;

    void Awake() 
    {
        Pool = transform.GetComponent<NFMessagePool>();
    }


    void OnGUI()
    {
        // If Awake found no NFMessagePool on this object, nothing is drawn.
        if (Pool == null) return;
        //开始2d定点的绘制
        GUILayout.BeginArea(new Rect(UIPoint.x, UIPoint.y, 400f, 110f));
        //开始横向布局
        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Format("QueueCount:{0} ;PoolCount:{1}", Pool.QueueCount, Pool.PoolCount));
        //结束横向布局
        GUILayout.EndHorizontal();
        //开始横向布局
        GUILayout.BeginHorizontal();
        GUILayout.Label("ID:");
        _ID = GUILayout.TextField(_ID, GUILayout.MinWidth(50));
        GUILayout.Label(" _To:");
        _To = GUILayout.TextField(_To, GUILayout.MinWidth(80));
        GUILayout.Label(" L:");
        _L = GUILayout.TextField(_L, GUILayout.MinWidth(50));
        GUILayout.Label(" H:");
        _H = GUILayout.TextField(_H, GUILayout.MinWidth(50));
        //结束横向布局
        GUILayout.EndHorizontal();

        //开始横向布局
        GUILayout.BeginHorizontal();
        GUILayout.Label("Data:");
        _D = GUILayout.TextField(_D, GUILayout.MinWidth(150));
        //结束横向布局
        GUILayout.EndHorizontal();

        int _ID_Int = 0;
        // When parsing fails, the out value is 0, so non-numeric input such as "abc" becomes ID 0.
        int.TryParse(_ID, out _ID_Int);
        int _H_Int = 0;
        int.TryParse(_H, out _H_Int);
        int _L_Int = 0;
        int.TryParse(_L, out _L_Int);

        //开始横向布局
        GUILayout.BeginHorizontal();
        //按钮
        if (GUILayout.Button("MessagePool Add"))
        {
            // The message is posted to the queue with an empty sender. The queue runner discards
            // IDs of 0 or below, so a blank or non-numeric ID reaches no receiver.
            Pool.Add(_ID_Int, string.Empty,_To, _L_Int, _H_Int, gameObject);
        }
        //结束横向布局
        GUILayout.EndHorizontal();

        //结束 2d的绘制
        GUILayout.EndArea();
    }
}
