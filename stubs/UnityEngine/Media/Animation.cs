// Stand-in for the Unity engine (UnityEngine 4.6): legacy Animation with its states, clips and curves,
// and the Animator. Nothing is sampled; play, stop and the values set are kept as state.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum WrapMode
    {
        Default = 0,
        Loop = 2,
        ClampForever = 8
    }

    public class TrackedReference
    {
        public static bool operator ==(TrackedReference x, TrackedReference y)
        {
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(TrackedReference x, TrackedReference y)
        {
            return !ReferenceEquals(x, y);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class Motion : Object
    {
    }

    public class AnimationClip : Motion
    {
        private WrapMode m_WrapMode = WrapMode.Default;
        internal float m_Length;

        public float length
        {
            get { return m_Length; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }
    }

    public class AnimationEvent
    {
        private int m_IntParameter;

        public int intParameter
        {
            get { return m_IntParameter; }
            set { m_IntParameter = value; }
        }
    }

    /// <summary>An empty curve: no keys, so it evaluates to 0.</summary>
    public class AnimationCurve
    {
        public int length
        {
            get { return 0; }
        }

        public float Evaluate(float time)
        {
            return 0f;
        }
    }

    // Serializable so Instantiate gives a cloned Animation its own states.
    [System.Serializable]
    public class AnimationState : TrackedReference
    {
        internal string m_Name;
        private AnimationClip m_Clip;
        private bool m_Enabled;
        private float m_Time;
        private float m_NormalizedTime;
        private float m_Speed = 1f;
        private float m_Weight;
        private WrapMode m_WrapMode;

        internal AnimationState(AnimationClip clip, string name)
        {
            m_Name = name;
            SetClip(clip);
        }

        internal void SetClip(AnimationClip clip)
        {
            m_Clip = clip;
            m_WrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        public AnimationClip clip
        {
            get { return m_Clip; }
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public float length
        {
            get { return m_Clip != null ? m_Clip.length : 0f; }
        }

        public float time
        {
            get { return m_Time; }
            set
            {
                m_Time = value;
                m_NormalizedTime = length > 0f ? value / length : 0f;
            }
        }

        public float normalizedTime
        {
            get { return m_NormalizedTime; }
            set
            {
                m_NormalizedTime = value;
                m_Time = value * length;
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public float weight
        {
            get { return m_Weight; }
            set { m_Weight = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        private AnimationClip m_Clip;
        private List<AnimationState> m_States = new List<AnimationState>();

        /// <summary>The default clip; it is one of the states, as when set in the inspector.</summary>
        public AnimationClip clip
        {
            get { return m_Clip; }
            set
            {
                m_Clip = value;
                if (value != null && FindState(value.name) == null)
                {
                    m_States.Add(new AnimationState(value, value.name));
                }
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in m_States)
                {
                    if (state.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public AnimationState this[string name]
        {
            get { return FindState(name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = FindState(newName);
            if (state != null)
            {
                state.SetClip(clip);
                return;
            }
            m_States.Add(new AnimationState(clip, newName));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = FindState(name);
            return state != null ? state.clip : null;
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = FindState(name);
            return state != null && state.enabled;
        }

        public bool Play()
        {
            if (m_Clip == null)
            {
                return false;
            }
            return Play(m_Clip.name);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        /// <summary>Enables the named state (from its start unless already playing) and stops the others.</summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState target = FindState(animation);
            if (target == null)
            {
                return false;
            }
            // The mode argument is ignored, so every other state is stopped, where Unity with
            // StopSameLayer stops only the states on the same layer as the named one.
            foreach (AnimationState state in m_States)
            {
                if (state != target)
                {
                    StopState(state);
                }
            }
            if (!target.enabled)
            {
                target.time = 0f;
            }
            target.enabled = true;
            target.weight = 1f;
            return true;
        }

        /// <summary>
        /// fadeLength is ignored here and in the overload below, so the switch is instant, where
        /// Unity blends the weights over that many seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation, PlayMode.StopSameLayer);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation, mode);
        }

        public void Stop()
        {
            foreach (AnimationState state in m_States)
            {
                StopState(state);
            }
        }

        public void Rewind()
        {
            foreach (AnimationState state in m_States)
            {
                state.time = 0f;
            }
        }

        public void Rewind(string name)
        {
            AnimationState state = FindState(name);
            if (state != null)
            {
                state.time = 0f;
            }
        }

        /// <summary>
        /// The body is empty, so nothing is applied, where Unity applies the current state of every
        /// animation to the object at once.
        /// </summary>
        public void Sample()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(m_States).GetEnumerator();
        }

        private AnimationState FindState(string name)
        {
            foreach (AnimationState state in m_States)
            {
                if (state.m_Name == name)
                {
                    return state;
                }
            }
            return null;
        }

        private static void StopState(AnimationState state)
        {
            state.enabled = false;
            state.weight = 0f;
            state.time = 0f;
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        private RuntimeAnimatorController m_Controller;
        private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private Dictionary<string, bool> m_Triggers = new Dictionary<string, bool>();
        private string m_PlayedState;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        public void Play(string stateName)
        {
            m_PlayedState = stateName;
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            m_Bools.TryGetValue(name, out value);
            return value;
        }

        public void SetTrigger(string name)
        {
            // A trigger stays set until ResetTrigger, because nothing here consumes it, whereas in
            // Unity the state machine clears a trigger when a transition uses it.
            m_Triggers[name] = true;
        }

        public void ResetTrigger(string name)
        {
            m_Triggers.Remove(name);
        }
    }
}
