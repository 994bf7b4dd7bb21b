/*
 * Queues a skill message every frame the J key is held.
 */
using SELSATIX.U3D.Frame;
using UnityEngine;

public class PGInput : MonoBehaviour {
	void Update()
    {
        if (Input.GetKey(KeyCode.J))
        {
			NFrame.MessagePool.Add(90011, string.Empty, "NO_ALL",41, 0);
        }
    }


}
