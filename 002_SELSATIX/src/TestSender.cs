using UnityEngine;

public class TestSender : MonoBehaviour
{
    public NRoundManager Manager;
    // Use this for initialization
    void Start()
    {
        // Reaches only components on this GameObject. Having no receiver is not an error.
        SendMessage("OnTestReciver", SendMessageOptions.DontRequireReceiver);

        // Manager must be assigned in the inspector.
        Manager.Begin();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
