/*
 * Tags the shared sprite root; its level-loaded handler has an empty body.
 */
using UnityEngine;

namespace SELSATIX.U3D.Sprite
{
    public class NSpriteRoot : MonoBehaviour
    {

        void OnLevelWasLoaded(int level)
        {
            
        }
    }
}
