/*
 * Plays the intro sequence on one Image: each logo sprite is faded in, held and faded out, and
 * then an optional movie plays to its end. Later a version sprite is faded in on the same Image.
 * TP_scIntro_ProcedureSequence steps these coroutines, and HideBG fades out the background at the
 * end. LogoSwitchTime sets the length of each fade and LogoShowTime sets the hold.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class TPIntroUIController : MonoBehaviour
{
    public MoviePlayer m_MoviePlayer;
    public UnityEngine.UI.Image m_LogoUI;
    public Sprite[] LogoImages;
    public Sprite VersionUI;
    public UnityEngine.UI.Image BG;

    public float LogoSwitchTime = .5f;
    public float LogoShowTime = .2f;

    /// <summary>
    /// Hides the logo and the movie until the runners switch them on, so neither shows before the
    /// sequence starts.
    /// </summary>
    private void Awake()
    {
        if (m_LogoUI != null)
        {
            m_LogoUI.gameObject.SetActive(false);
        }
        if (m_MoviePlayer != null)
        {
            m_MoviePlayer.gameObject.SetActive(false);
        }
    }

    public IEnumerator ShowLogoRunner()
    {
        if (m_LogoUI != null && LogoImages != null && LogoImages.Length > 0)
        {
            float StartTime = 0;
            Color LogoMaskColor = new Color(0, 0, 0, 1);

            StartTime = Time.time;
            m_LogoUI.gameObject.SetActive(true);
            m_LogoUI.color = new Color(1, 1, 1, 0);

            Color ImageColor = new Color(1, 1, 1, 0);


            // Null entries are skipped without any pause.
            foreach (Sprite logo in LogoImages)
            {
                if (logo == null)
                {
                    continue;
                }
                m_LogoUI.sprite = logo;
                // Resizes the Image to each sprite's own pixel size, since the logos may differ in
                // size.
                m_LogoUI.SetNativeSize();

                ImageColor.a = 0;
                
                StartTime = Time.time;
                while (Time.time - StartTime < LogoSwitchTime)
                {
                    
                    // Alpha rises linearly: with LogoSwitchTime 0.5, it is 0.4 at 0.2 s.
                    ImageColor.a = (Time.time - StartTime) / LogoSwitchTime;
                    m_LogoUI.color = ImageColor;
                    yield return null;
                }
                
                // The loop exits before alpha reaches 1, so full opacity is set here.
                m_LogoUI.color = Color.white;
                StartTime = Time.time;
                while (Time.time - StartTime < LogoShowTime)
                {
                    yield return null;
                }

                StartTime = Time.time;
                ImageColor.a = 1;
                
                while (Time.time - StartTime < LogoSwitchTime)
                {
                    
                    ImageColor.a = 1 - (Time.time - StartTime) / LogoSwitchTime;
                    m_LogoUI.color = ImageColor;
                    yield return null;
                }
                
                // Likewise forces the last fade step to be fully transparent.
                ImageColor.a = 0;
                m_LogoUI.color = ImageColor;

                yield return new WaitForSeconds(.5f);
            }
        }

        if (m_LogoUI != null)
        {
            m_LogoUI.gameObject.SetActive(false);
        }

        yield return 0;


        if (m_MoviePlayer != null)
        {
            m_MoviePlayer.gameObject.SetActive(true);

            m_MoviePlayer.PlayMovie();
            // Yields each step until the player reports that it has stopped, then hides the
            // player.
            while (m_MoviePlayer.IsPlaying)
            {
                yield return 0;
            }
            m_MoviePlayer.gameObject.SetActive(false);
        }

        yield return 0;
    }


    public IEnumerator ShowVersionPage()
    {
        if (m_LogoUI != null && VersionUI != null)
        {
            m_LogoUI.gameObject.SetActive(true);
            m_LogoUI.color = new Color(1, 1, 1, 0);

            Color ImageColor = new Color(1, 1, 1, 0);

            m_LogoUI.sprite = VersionUI;

            float StartTime = 0;
            ImageColor.a = 0;

            StartTime = Time.time;
            while (Time.time - StartTime < LogoSwitchTime)
            {

                ImageColor.a = (Time.time - StartTime) / LogoSwitchTime;
                m_LogoUI.color = ImageColor;
                yield return null;
            }

            
            // Leaves the version page fully opaque, and it stays shown after this runner ends.
            m_LogoUI.color = Color.white;
        }
    }

    public void HideBG()
    {
        // Uses DOTween to fade the background to transparent over 0.7 s, then deactivates it once
        // the tween completes.
        BG.DOColor(new Color(0, 0, 0, 0), .7f).OnComplete(() => BG.gameObject.SetActive(false));
    }
}
