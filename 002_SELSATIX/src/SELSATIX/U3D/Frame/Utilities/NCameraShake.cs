/*
 * Gives a static entry point that passes shake requests to a CameraShake component. The scene's
 * NCameraShake registers itself in Awake. On the first request it finds a CameraShake, either the
 * existing CameraShake.instance or a new one added to the main camera, and caches it. Delays above
 * 0.01 seconds run through a coroutine on this object.
 */
using SELSATIX.U3D.Frame;
using System;
using System.Collections;
using ThinksquirrelSoftware.Utilities;
using UnityEngine;

namespace SELSATIX.U3D.Frame.Utilities
{
    public class NCameraShake : MonoBehaviour
    {
        /// <summary>
        /// Each Awake overwrites this reference. Until one has run, ShakeCamera does nothing.
        /// </summary>
        private static NCameraShake mInstance = null;
        CameraShake m_Shake;

        public void Awake()
        {
            mInstance = this;
        }
        public static void ShakeCamera(float _Delay, int numberOfShakes,
            Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, 
            float decay, bool multiByTimeSacle, Action _Callback)
        {
            if (mInstance != null)
            {
                // If neither an existing CameraShake nor a main camera is found, m_Shake stays
                // null. The shake is then skipped and the lookup is tried again on the next
                // request.
                if (mInstance.m_Shake == null)
                {
                    if (CameraShake.instance != null)
                    {
                        mInstance.m_Shake = CameraShake.instance;
                    }
                    else if(Camera.main != null)
                    {
                        mInstance.m_Shake = Camera.main.gameObject.AddComponent<CameraShake>();
                    }
                }

                // A delay of 0.01 seconds or less counts as immediate.
                if(_Delay <= 0.01f)
                    mInstance._ShakeCamera(numberOfShakes, shakeAmount, rotationAmount, distance, speed, decay,  multiByTimeSacle, _Callback);
                else
                    mInstance._ShakeCamera(_Delay, numberOfShakes, shakeAmount, rotationAmount, distance, speed, decay, multiByTimeSacle, _Callback);
            }
        }

        private void _ShakeCamera(int numberOfShakes,
            Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed,
            float decay, bool multiByTimeSacle, Action _Callback)
        {
            if (m_Shake != null)
            {
                m_Shake.DoShake(numberOfShakes, shakeAmount, rotationAmount, distance, speed, decay, 0, multiByTimeSacle, _Callback);
            }
        }

        /// <summary>
        /// 延迟协成相机震动
        /// </summary>
        private void _ShakeCamera(float _Delay, int numberOfShakes,
            Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed,
            float decay, bool multiByTimeSacle, Action _Callback)
        {
            this.StartCoroutine(_ShakeCameraDelay(_Delay, numberOfShakes, shakeAmount, rotationAmount, distance, speed, decay, multiByTimeSacle, _Callback)); 
        }

        IEnumerator _ShakeCameraDelay(float _Delay, int numberOfShakes,
            Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed,
            float decay, bool multiByTimeSacle, Action _Callback)
        {
            // WaitForSeconds runs on scaled time, and the coroutine stops if this object is
            // disabled or destroyed. m_Shake is checked again after the wait.
            yield return new WaitForSeconds(_Delay);
            if (m_Shake != null)
            {
                m_Shake.DoShake(numberOfShakes, shakeAmount, rotationAmount, distance, speed, decay, 0, multiByTimeSacle, _Callback);
            }
        }
    }
}
