/*
 * Components that play a sound on an owner object and then call a hook for wider effects. The
 * effect starts from Start once the framework is ready, from every enable, or from a direct
 * BeginFX call. NFX_CameraEffect uses the hook to shake the camera and to show a camera mask.
 * Before the base auto-start runs, it finds the mask target through a parent NActionManager's
 * player control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Frame.Utilities;
using DG.Tweening;
using System;


public class NFX : MonoBehaviour
{
    /// <summary>
    /// EF所有者
    /// </summary>
    public GameObject m_FXOwner;
    /// <summary>
    /// 播放的音效
    /// </summary>
    public AudioClip m_AudioClip;
    /// <summary>
    /// 带概率播放的音效
    /// </summary>
    public List<AudioClip> m_Clips;
    /// <summary>
    /// 自动播放
    /// </summary>
    public bool m_AutoStart = false;
    /// <summary>
    /// 出现时播放
    /// </summary>
    public bool m_OnEnable = false;

    public IEnumerator Start()
    {
        if (m_AutoStart)
        {
            // Start checks one frame at a time until NFrame reports it is ready. Only then can the
            // audio manager be used.
            while (!NFrame.IsDone())
            {
                yield return null;
            }
            BeginFX();
        }
    }

    public void OnEnable()
    {
        if (m_OnEnable)
            BeginFX();
    }

    public void BeginFX()
    {
        // If the framework is not ready, the sound is skipped but DoGloabFX still runs. This can
        // happen when OnEnable fires early.
        if (NFrame.IsDone() && NFrame.AudioManager != null)
        {
            //随机声音
            if (m_Clips != null && m_Clips.Count > 1)
            {
                // When the pool holds more than one clip, the inspector clip is added to it if
                // missing, and a random pick then replaces m_AudioClip. If the pool holds one clip
                // or none, m_AudioClip is played as set.
                if (!m_Clips.Contains(m_AudioClip))
                    m_Clips.Add(m_AudioClip);

                m_AudioClip = m_Clips[UnityEngine.Random.Range(0, m_Clips.Count)];
            }

            // The default owner is this object, and it is stored permanently.
            if (m_FXOwner == null)
                m_FXOwner = gameObject;

            NFrame.AudioManager.Play3DSound(m_AudioClip, m_FXOwner);
        }

        //开启全局效果
        DoGloabFX();
    }

    protected virtual void DoGloabFX()
    {

    }
}

public class NFX_CameraEffect : NFX
{
    public bool m_ShakeCamera = false;
    public float m_ShakeDelay = 0f;
    public int m_numberOfShakes = 1;
    public Vector3 m_shakeAmount = Vector3.one;
    public Vector3 m_rotationAmount = Vector3.zero;
    public float m_distance = 0.1F;
    public float m_speed = 50F;
    public float m_decay = 0.2F;
    public bool m_multiByTimeSacle = false;

    public bool m_ShowCameraMask = false;
    [HideInInspector]
    public GameObject m_ShowObject;
    public float m_ShowTime = 1f;

    protected override void DoGloabFX()
    {
        base.DoGloabFX();
        DoCameraShake();
    }

    /// <summary>
    /// Unity calls this Start rather than the base one. It fills m_ShowObject before running the
    /// base Start as a coroutine, so auto-play already has the mask target.
    /// </summary>
    void Start()
    {
        if (m_ShowObject == null)
        {
            var mActionManager = GetComponentInParent<NActionManager>();
            if (mActionManager != null)
            {
                if (mActionManager.Player != null && mActionManager.Player.Control != null)
                {
                    m_ShowObject = mActionManager.Player.Control.gameObject;
                }
            }
        }
        StartCoroutine(base.Start());
    }
    /// <summary>
    /// 开启镜头效果
    /// </summary>
    void DoCameraShake()
    {
        // Decay is clamped to the range 0 to 1, and no callback is passed.
        if (m_ShakeCamera)
            NCameraShake.ShakeCamera(m_ShakeDelay, m_numberOfShakes,
                m_shakeAmount, m_rotationAmount, m_distance, m_speed, Mathf.Clamp01(m_decay), m_multiByTimeSacle,null);

        // The mask appears only when a show object was set or found in Start.
        if (m_ShowCameraMask && m_ShowObject != null)
            NCameraMaskFX.ShowFX(m_ShowObject, m_ShowTime);
    }
}
