// Stand-in for DOTween (DG.Tweening): the hidden "[DOTween]" object whose Update advances every
// tween once a frame, by scaled time or, for SetUpdate(true), by unscaled time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal sealed class TweenRunner : MonoBehaviour
    {
        private static TweenRunner s_Instance;

        private List<Tween> m_Tweens = new List<Tween>();
        private float m_LastRealtime;

        internal static void Add(Tween _Tween)
        {
            // Made on first use, and again if it was destroyed (its tweens went with it).
            if (s_Instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<TweenRunner>();
                s_Instance.m_LastRealtime = Time.realtimeSinceStartup;
            }
            s_Instance.m_Tweens.Add(_Tween);
        }

        void Update()
        {
            float deltaTime = Time.deltaTime;
            float realtime = Time.realtimeSinceStartup;
            float unscaledDeltaTime = realtime - m_LastRealtime;
            m_LastRealtime = realtime;

            // Tweens made by a callback this frame start on the next one.
            int count = m_Tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = m_Tweens[i];
                t.Advance(t.m_IndependentUpdate ? unscaledDeltaTime : deltaTime);
            }
            m_Tweens.RemoveAll(t => t.m_Killed);
        }
    }
}
