// Stand-in for Thinksquirrel Camera Shake (ThinksquirrelSoftware.Utilities.CameraShake): shakes the
// camera on its own object (or Camera.main) back and forth with decaying strength, puts it back,
// then calls the callback.
using System;
using System.Collections;
using UnityEngine;

namespace ThinksquirrelSoftware.Utilities
{
    public class CameraShake : MonoBehaviour
    {
        public static CameraShake instance;

        void Awake()
        {
            instance = this;
        }

        void OnEnable()
        {
            instance = this;
        }

        /// <summary>
        /// numberOfShakes moves to random offsets (shakeAmount * distance in position, rotationAmount
        /// in degrees), each weaker by decay, travelled at speed units per second; then back to rest.
        /// guiShakeModifier is for the GUI shake and has nothing to move here.
        /// </summary>
        public void DoShake(int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed,
            float decay, float guiShakeModifier, bool multiplyByTimeScale, Action callback)
        {
            Camera cam = GetComponent<Camera>();
            if (cam == null)
            {
                cam = Camera.main;
            }
            if (cam == null)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }
            StartCoroutine(Shake(cam.transform, numberOfShakes, shakeAmount, rotationAmount, distance, speed, decay,
                multiplyByTimeScale, callback));
        }

        private IEnumerator Shake(Transform _Cam, int _Shakes, Vector3 _ShakeAmount, Vector3 _RotationAmount, float _Distance,
            float _Speed, float _Decay, bool _MultiplyByTimeScale, Action _Callback)
        {
            Vector3 posOffset = Vector3.zero;
            Vector3 rotOffset = Vector3.zero;
            float strength = 1f;
            float lastRealtime = Time.realtimeSinceStartup;
            for (int i = 0; i <= _Shakes; i++)
            {
                // The last leg goes back to rest.
                Vector3 posTarget = Vector3.zero;
                Vector3 rotTarget = Vector3.zero;
                if (i < _Shakes)
                {
                    posTarget = Vector3.Scale(RandomDirection(), _ShakeAmount) * (_Distance * strength);
                    rotTarget = Vector3.Scale(RandomDirection(), _RotationAmount) * strength;
                }
                Vector3 posFrom = posOffset;
                Vector3 rotFrom = rotOffset;
                float length = (posTarget - posFrom).magnitude;
                float moved = 0f;
                float f = 0f;
                while (f < 1f)
                {
                    yield return null;
                    if (_Cam == null)
                    {
                        yield break;
                    }
                    float realtime = Time.realtimeSinceStartup;
                    float deltaTime = _MultiplyByTimeScale ? Time.deltaTime : realtime - lastRealtime;
                    lastRealtime = realtime;
                    moved += Mathf.Abs(_Speed) * deltaTime;
                    f = length > 0f ? Mathf.Clamp01(moved / length) : 1f;

                    Vector3 pos = posFrom + (posTarget - posFrom) * f;
                    Vector3 rot = rotFrom + (rotTarget - rotFrom) * f;
                    _Cam.localPosition = _Cam.localPosition + (pos - posOffset);
                    _Cam.localRotation = _Cam.localRotation * Quaternion.Inverse(Quaternion.Euler(rotOffset)) * Quaternion.Euler(rot);
                    posOffset = pos;
                    rotOffset = rot;
                }
                strength *= 1f - Mathf.Clamp01(_Decay);
            }
            if (_Callback != null)
            {
                _Callback();
            }
        }

        private static Vector3 RandomDirection()
        {
            return new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
        }
    }
}
