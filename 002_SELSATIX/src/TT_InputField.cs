using UnityEngine;

using UnityEngine.UI;

public class TT_InputField : MonoBehaviour 
{
    public InputField Field;
    private string str;
    // Use this for initialization
    void Start () 
    {
        Field = GetComponent<InputField>();

    }

    // Update is called once per frame
    void Update () 
    {
	
	}

    public void Test_InputFiled()
    {
        // Keeps the latest text so the end handler can log it.
        str = Field.text;
        Debug.Log("实时更新 = " + str);
    }

    public void Test_InputEnd()
    {
        Debug.Log("输入结束换行 = " + str);

    }
}
