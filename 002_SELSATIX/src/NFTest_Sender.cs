/*
 * Test component that posts message 12 with params 1 and 1 to the pool every frame.
 */
using UnityEngine;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;

public class NFTest_Sender : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
    void Update()
    {
        NFrame.MessagePool.Add(12, string.Empty , string.Empty, 1 , 1, null);
    }
}
