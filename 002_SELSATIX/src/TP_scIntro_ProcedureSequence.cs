/*
 * Runs the intro from Start: it steps the logo runner with one MoveNext per frame, then steps the
 * version page. It then waits until NFrame reports done and fades out the background. GoNextScnee
 * later moves to the scene saved in the account.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using SELSATIX.Message;

public class TP_scIntro_ProcedureSequence : MonoBehaviour
{
    public TPIntroUIController m_IntroUI;

    public NFSceneManager.SceneNameMacro m_NextScene;

    private IEnumerator IT_ForUI;
    private IEnumerator IT_ForSys;

    public void Start()
    {
        StartCoroutine(IntroProcedure());
    }

    private IEnumerator IntroProcedure()
    {
        IT_ForUI = m_IntroUI.ShowLogoRunner();
        IT_ForSys = null;

        yield return null;
        // Loops until both slots finish. IT_ForSys is set to null above, so only the UI runner
        // advances here.
        while (IT_ForUI != null || IT_ForSys != null)
        {
            if (IT_ForSys != null)
            {
                if (!IT_ForSys.MoveNext())
                {
                    IT_ForSys = null;
                }
            }

            if (IT_ForUI != null)
            {
                if (!IT_ForUI.MoveNext())
                {
                    IT_ForUI = null;
                }
            }

            yield return null;
        }
        
        IT_ForUI = m_IntroUI.ShowVersionPage();
        while (IT_ForUI.MoveNext())
        {
            yield return null;
        }

        while (!NFrame.IsDone())
        {
            yield return null;
        }
        
        m_IntroUI.HideBG();
    }

    public void GoNextScnee()
    {
        // Clicks made before NFrame is done do nothing.
        if (!NFrame.IsDone())
        {
            return;
        }

        // Overwrites the inspector value with the scene ID from the account's current data.
        m_NextScene = (NFSceneManager.SceneNameMacro)NFrame.Account.m_CurData.AtSceneID;

        NFrame.SceneManager.ChangeScene(m_NextScene);
    }
}
