/*
 * Manages an audio listener, background music and 2D sound playback. The listener lives under this
 * object until GetListener moves it onto a host, such as a camera; ResetListener brings it back,
 * and a scene load recreates it if it was destroyed. A PlayBGM request is loaded into m_NextBGM,
 * then the shared source either fades the old track out and the new one in over frames, or swaps
 * at once. When a swap finishes, next is copied into current, and m_Switching blocks new requests
 * until then. The volume level is saved under AudioVolume and doubles as a mute switch below 0.1.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SELSATIX.U3D.Frame
{
    [AddComponentMenu( "NFrame/AudioManager" )]
    public class NFAudioManager : MonoBehaviour
    {
        private AudioListener m_Listener;

        //BGM
        private AudioSource m_BGMAS = null;
        //级联设计，方便消除爆音
        private class BGMInfoContainer
        {
            /// <summary>
            /// 呵呵，没什么用，但为了安全的执行切换，保存一下ID
            /// </summary>
            public string m_ID = string.Empty;
            /// <summary>
            /// 要播放的音频
            /// </summary>
            public AudioClip m_Clip = null;
            /// <summary>
            /// 是否已经加载完毕
            /// </summary>
            private bool m_Done = true;

            public bool IsDone
            {
                get
                {
                    return m_Done;
                }
            }
            /// <summary>
            /// Release clears the ID and clip but leaves the done flag as it was.
            /// </summary>
            public void Release()
            {
                m_ID = string.Empty;
                m_Clip = null;
            }
            /// <summary>
            /// 加载要播放的音频
            /// </summary>
            /// <param name="_ID">呵呵，没什么用，但为了安全的执行切换，保存一下ID</param>
            public void Load( string _ID )
            {
                // An ID load only records the ID and marks the container not done. A null or empty
                // ID changes nothing, so IsDone keeps its old value.
                if( !string.IsNullOrEmpty( _ID ) )
                {
                    m_Done = false;
                    m_ID = _ID;
                }
            }

            /// <summary>
            /// 加载要播放的音频
            /// </summary>
            /// <param name="Clip"></param>
            public void Load( AudioClip Clip )
            {
                // A clip load completes at once: done is set, and a null clip leaves the
                // previously held clip in place.
                OnAudioLoaded( Clip );
            }
            /// <summary>
            /// 资源加载完成
            /// </summary>
            /// <param name="_Res">加载到的资源</param>
            private void OnAudioLoaded( UnityEngine.Object _Res )
            {
                if( _Res != null )
                {
                    m_Clip = _Res as AudioClip;
                }
                m_Done = true;
            }

            /// <summary>
            /// 音频资源加载完成
            /// </summary>
            /// <param name="_Clip">加载到的音频</param>
            private void OnAudioLoaded( AudioClip _Clip )
            {
                if( _Clip != null )
                {
                    m_Clip = _Clip;
                }
                m_Done = true;
            }
        };
        /// <summary>
        /// 当前正在播放的BGM容器
        /// </summary>
        private BGMInfoContainer m_CurrentBGM = new BGMInfoContainer();
        /// <summary>
        /// 下一个要播放的BGM容器
        /// </summary>
        private BGMInfoContainer m_NextBGM = new BGMInfoContainer();
        //切换效果相关参数，修改这些参数可以修改BGM的切换效果速度
        public float m_VolumeDelta = 10;//音量变化速度，单位 V/S
        public float m_MaxVolume = 1;//音量
        private bool m_Switching = false;//正在处理切换，防止重复切换BGM

        private AudioSource m_SoundAS = null;//2D音效播放源
        //BGM end
        private void Awake()
        {
            CheckAudioLIstener();
        }

        public void CheckAudioLIstener()
        {
            // Removes an AudioListener found in the scene, then uses a child listener or creates
            // one, so the manager's own listener takes over.
            AudioListener al = UnityEngine.Object.FindObjectOfType<AudioListener>();
            if( al != null )
            {
                GameObject.Destroy( al );
            }

            m_Listener = GetComponentInChildren<AudioListener>();
            if( m_Listener == null )
            {
                GameObject obj = new GameObject( "Listener" );
                obj.transform.SetParent( transform );
                m_Listener = obj.AddComponent<AudioListener>();
            }
        }

        private void Start()
        {
            // The saved volume is stored as a string with a default of 1; SetVolume both applies
            // it and saves it again.
            float _Volume = float.Parse( PlayerPrefs.GetString( "AudioVolume", "1" ) );
            SetVolume( _Volume );
            m_CurrentBGM.Release();
            m_NextBGM.Release();

            m_Switching = false;
        }

        public void Mute()
        {
            SetVolume( 0 );
        }

        public void MaxVolume()
        {
            SetVolume( 1 );
        }

        public bool IsMute()
        {
            // Volumes under 0.1 count as muted, so SetVolume(0.05) stops the music.
            return m_MaxVolume < 0.1f;
        }

        public void GetListener( Transform _Host )
        {
            if( _Host != null )
            {
                // A listener destroyed along with a former host is rebuilt under the manager
                // before being moved onto the new host at its origin.
                if( m_Listener == null )
                {
                    var _GO = new GameObject( "Listener" );
                    _GO.transform.SetParent( transform );
                    m_Listener = _GO.AddComponent<AudioListener>();
                }
                m_Listener.transform.SetParent( _Host );
                m_Listener.transform.localPosition = Vector3.zero;
            }
            m_Listener.enabled = true;
        }

        public void ResetListener()
        {
            if( m_Listener == null )
            {
                var _GO = new GameObject( "Listener" );
                _GO.transform.SetParent( transform );
                m_Listener = _GO.AddComponent<AudioListener>();
            }
            m_Listener.transform.SetParent( transform );
            m_Listener.transform.localPosition = Vector3.zero;
        }

        //设置系统音量
        public void SetVolume( float _Volume )
        {
            m_MaxVolume = _Volume;
            if( !IsMute() )
            {
                // Unmuting with a stopped source restarts the current ID through PlayBGM.
                // Otherwise, the volume is applied directly unless a switch is running, because
                // the fade loops set the volume each frame.
                if( m_BGMAS != null && !m_BGMAS.isPlaying )
                {
                    PlayBGM( m_CurrentBGM.m_ID );//恢复播放上一首
                }
                else if( m_BGMAS != null && !m_Switching )
                {
                    m_BGMAS.volume = m_MaxVolume;
                }
            }
            else
            {
                if( m_BGMAS != null && m_BGMAS.isPlaying )
                {
                    // Muting stops the music but keeps m_CurrentBGM, which is what the restart
                    // above plays.
                    m_BGMAS.Stop();//停止播放
                }
            }

            NSavingManager.SaveString( "AudioVolume", _Volume.ToString() );
        }

        /// <summary>
        /// 切换BGM
        /// </summary>
        /// <param name="_ResID">资源ID</param>
        public void PlayBGM(string _ResID)
        {
            if (IsMute())
            {
                return;
            }
            if (m_Switching)//正在处理切换
            {
                return;
            }
            // The flag is set before the switch starts and cleared only when a switch finishes, so
            // requests arriving meanwhile are dropped, not queued.
            m_Switching = true;
            m_NextBGM.Load(_ResID);
            StartCoroutine(SwitchBGM());
        }

        /// <summary>
        /// 切换BGM
        /// </summary>
        /// <param name="_clip">要播放的音频</param>
        public void PlayBGM( AudioClip _clip, bool IsQuick )
        {
            if( IsMute() )
            {
                return;
            }
            if( m_Switching )//正在处理切换
            {
                return;
            }
            m_Switching = true;
            m_NextBGM.Load( _clip );
            // IsQuick swaps within this call; otherwise the fade runs over later frames.
            if( !IsQuick )
            {
                StartCoroutine( SwitchBGM() );
            }
            else
            {
                QuickSwichBGM();
            }
        }

        /// <summary>
        /// 停止音频的播放
        /// </summary>
        public void StopBGMAudio()
        {
            if (m_BGMAS != null && m_BGMAS.isPlaying)
            {
                //立即停止
                m_BGMAS.Stop();
            }
        }

        private void QuickSwichBGM()
        {
            // The music source is created on first use as a looping child of the manager.
            if( m_BGMAS == null )
            {   //避免此DontDestroyOnLoad游戏对象被同时挂在多个实例
                GameObject BGMPlayer = new GameObject( "BGMPlayer" );
                BGMPlayer.transform.SetParent( transform );
                m_BGMAS = BGMPlayer.AddComponent<AudioSource>();
                m_BGMAS.loop = true;                   
            }

            if( m_BGMAS.isPlaying )
            {//立即停止
                m_BGMAS.Stop();
            }

            //下一个音频播放
            if( m_NextBGM.IsDone )
            {
                // Clip loads are done at once, so this path always completes. A clip plays only if
                // one is held, but the next container is copied to current either way.
                if( m_NextBGM.m_Clip != null )
                {
                    m_BGMAS.clip = m_NextBGM.m_Clip;
                    m_BGMAS.Play();
                    m_BGMAS.volume = m_MaxVolume;
                }
                //置空
                m_CurrentBGM.Release();
                // Current takes the next container's values, so a later unmute restart replays
                // this track.
                m_CurrentBGM.m_ID = m_NextBGM.m_ID;
                m_CurrentBGM.m_Clip = m_NextBGM.m_Clip;

                m_Switching = false;
            }
        }

        /// <summary>
        ///  切换当前BGM切换为NextBGM
        /// </summary>
        /// <returns></returns>
        private IEnumerator SwitchBGM()
        {
            if (m_BGMAS == null)
            {
                //避免此DontDestroyOnLoad游戏对象被同时挂在多个实例
                GameObject BGMPlayer = new GameObject("BGMPlayer");
                BGMPlayer.transform.SetParent(transform);
                m_BGMAS = BGMPlayer.AddComponent<AudioSource>();
                m_BGMAS.loop = true;
                // Waits one frame after creating the source before using it.
                yield return 0;
            }
            //如果正在播放当前音频，则当前音频音量渐渐减小，直到0
            if (m_BGMAS.isPlaying)
            {
                float _Volume = m_BGMAS.volume;
                // Fades out at m_VolumeDelta per second, so with the default 10 a full-volume
                // track reaches 0 in about 0.1 seconds. The volume is then pinned to exactly 0,
                // because the last step can go below it.
                while (_Volume > 0)
                {
                    _Volume -= (m_VolumeDelta * Time.deltaTime);
                    m_BGMAS.volume = _Volume;
                    yield return 0;
                }
                m_BGMAS.volume = 0;
                m_BGMAS.Stop();
            }
            yield return 0;
            //等待下一个音频加载完毕，通常是开始切换的瞬间加载到，此步只是保险
            while (!m_NextBGM.IsDone)
            {
                yield return 0;
            }
            //下一个音频播放
            if (m_NextBGM.m_Clip != null)
            {
                m_BGMAS.clip = m_NextBGM.m_Clip;
                m_BGMAS.Play();
                m_BGMAS.volume = 0;
                //下一个音频音量渐渐增大，直到最大音量
                float _Volume = 0;
                // m_MaxVolume is read each frame, so a volume change during the fade-in sets its
                // new ceiling; the final assignment clamps any overshoot.
                while (_Volume < m_MaxVolume)
                {
                    _Volume += (m_VolumeDelta * Time.deltaTime);
                    m_BGMAS.volume = _Volume;
                    yield return 0;
                }
                m_BGMAS.volume = m_MaxVolume;
            }
            //置空
            m_CurrentBGM.Release();
            m_CurrentBGM.m_ID = m_NextBGM.m_ID;
            m_CurrentBGM.m_Clip = m_NextBGM.m_Clip;

            m_Switching = false;
        }
        /// <summary>
        /// 3D音效播放
        /// </summary>
        /// <param name="_Clip"></param>
        /// <param name="_Source"></param>
        public void Play3DSound( AudioClip _Clip, GameObject _Source )
        {
            if (IsMute())
            {
                return;
            }
            if( _Clip == null || _Source == null )
            {
                return;
            }
            // Reuses an AudioSource on the source object or adds one, and PlayOneShot lets sounds
            // overlap on it.
            AudioSource AS = _Source.GetComponent<AudioSource>();
            if( AS == null )
            {
                AS = _Source.AddComponent<AudioSource>();
            }
            AS.PlayOneShot( _Clip );
        }
        /// <summary>
        /// 2D音效播放，用AudioManagerObject播放
        /// </summary>
        /// <param name="_Clip"></param>
        public void Play2DSound( AudioClip _Clip )
        {
            if( IsMute() )
            {
                return;
            }
            if( _Clip == null )
            {
                return;
            }
            // The 2D source is created on first use under the manager and shared by all later 2D
            // sounds.
            if( m_SoundAS == null )
            {
                GameObject SoundPlayer = new GameObject( "SoundPlayer" );
                SoundPlayer.transform.SetParent( transform );
                m_SoundAS = SoundPlayer.AddComponent<AudioSource>();
            }
            m_SoundAS.PlayOneShot( _Clip );
        }

        /// <summary>
        /// Unity回调，每有场景加载完毕调用一次
        /// </summary>
        /// <param name="level">场景索引</param>
        public void OnLevelWasLoaded( int level )
        {
            // A listener moved onto a host by GetListener is destroyed with that host. A scene
            // load that removes the host therefore leaves this null, and a fresh listener is made
            // here.
            if (m_Listener == null)
            {
                GameObject listenerHost = new GameObject("Listener");
                listenerHost.transform.SetParent(transform);
                m_Listener = listenerHost.AddComponent<AudioListener>();
                m_Listener.transform.SetParent(transform);
                m_Listener.transform.localPosition = Vector3.zero;
            }
        }
    }
}
