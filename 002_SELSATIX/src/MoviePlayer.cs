/*
 * Plays each path in m_MoviePath in order as a full-screen handheld movie. PlayMovie activates the
 * GameObject, builds the _PlayerRunner enumerator and enables the component. Update then advances
 * that enumerator one step per frame and disables the component once the enumerator ends or is
 * absent, so the component only ticks while a sequence runs.
 */
using UnityEngine;
using System.Collections;

public class MoviePlayer : MonoBehaviour
{
    public string[] m_MoviePath;

    private bool m_IsPlaying;
    private IEnumerator m_Player;
    private bool m_IsPause;

    public bool IsPlaying
    {
        get { return m_IsPlaying; }
    }

    void Awake()
    {
    }

    /// <summary>
    /// 播放视频 全部
    /// </summary>
    public void PlayMovie()
    {
        // A call made while a sequence is running is ignored; it does not restart the sequence.
        if (m_IsPlaying) return;

        // Activation happens before the empty-path check, so an empty or null list still activates
        // the object but leaves IsPlaying false.
        if ( !gameObject.activeInHierarchy )
        {
            gameObject.SetActive(true);
        }
    
        if ( m_MoviePath == null || m_MoviePath.Length<1 )
        {
            return;
        }

        m_IsPlaying = true;
        m_Player = _PlayerRunner();
        enabled = true;
    }

    public void SkipCurrentClip()
    {
    }

    public void Pause()
    {
        m_IsPause = true;
    }

    private void Resume()
    {
        m_IsPause = false;
    }

    IEnumerator _PlayerRunner()
    {
        int _CurrentIndex = 0;
        int MaxIndex = m_MoviePath.Length;
        while (_CurrentIndex < MaxIndex)
        {
            yield return 0;
            Handheld.PlayFullScreenMovie(m_MoviePath[_CurrentIndex], Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
            // Update ignores whatever is yielded and calls MoveNext again on the next frame, so
            // every yield here, this one included, spans one frame.
            yield return new WaitForSeconds(0.1f);
            _CurrentIndex++;
            yield return 0;
        }

        yield return 0;

        // Cleared only after the extra frame that follows the last clip.
        m_IsPlaying = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Player != null)
        {
            // MoveNext returning false means the sequence has finished; dropping the enumerator
            // and disabling the component stops Update until the next PlayMovie.
            if (!m_Player.MoveNext())
            {
                m_Player = null;
                enabled = false;
            }
        }
        else
        {
            enabled = false;
        }
    }
}
