// Stand-in for the Unity engine (UnityEngine 4.6): audio. Nothing is heard; sources keep their clip,
// volume, loop and playing state.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioBehaviour : Behaviour
    {
    }

    public class AudioListener : AudioBehaviour
    {
        private static bool s_Pause;

        public static bool pause
        {
            get { return s_Pause; }
            set { s_Pause = value; }
        }
    }

    public class AudioSource : AudioBehaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private bool m_Loop;
        private bool m_IsPlaying;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying
        {
            get { return m_IsPlaying; }
        }

        public void Play()
        {
            m_IsPlaying = true;
        }

        public void Stop()
        {
            m_IsPlaying = false;
        }

        /// <summary>
        /// The body is empty: nothing is played and isPlaying is left unchanged, whereas Unity
        /// plays the clip once alongside the source's own clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
