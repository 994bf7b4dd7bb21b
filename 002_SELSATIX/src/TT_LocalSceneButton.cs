/*
 * Button handler that asks NFrame to switch to the in-level scene numbered m_LocalIndex.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using SELSATIX.Message;

public class TT_LocalSceneButton : MonoBehaviour 
{
    public int m_LocalIndex;

    public void OnButtonClick()
    {
        NFrame.SwitchSceneInLevel(m_LocalIndex);
    }
}
