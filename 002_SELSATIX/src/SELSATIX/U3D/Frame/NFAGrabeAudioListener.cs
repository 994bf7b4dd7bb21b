/*
 * When started, waits until NFrame.IsDone returns true, then has the audio manager move its
 * listener under this transform. On destroy, the listener is sent back to the manager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SELSATIX.U3D.Frame
{
    /// <summary>
    /// 请求相机上的音频监听器接管监听
    /// </summary>
    public class NFAGrabeAudioListener : MonoBehaviour
    {

        // Use this for initialization
        private IEnumerator Start()
        {
            while( !NFrame.IsDone() )
            {
                yield return null;
            }
            if( NFrame.AudioManager != null )
            {
                NFrame.AudioManager.GetListener( transform );
            }
        }

        public void OnDestroy()
        {
            if( NFrame.AudioManager != null )
            {
                NFrame.AudioManager.ResetListener();
            }
        }
    }
}
