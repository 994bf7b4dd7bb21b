using UnityEngine;

/// <summary>
/// Receiver for TestSender's SendMessage when both components sit on one GameObject.
/// </summary>
public class TestInterFace : MonoBehaviour, ReciverInterface
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTestReciver()
    {
    }
}
