/*
 * Loads the world scene as soon as this component wakes.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
public class NProtalToWorld : MonoBehaviour
{

    void Awake()
    {

        NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_World);
    }

}
