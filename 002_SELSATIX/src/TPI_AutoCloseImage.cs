/*
 * Plays a sound on Awake, fades the image's alpha by one unit per second each frame, and destroys
 * the object once the image is almost transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


using SELSATIX.U3D.Frame;

public class TPI_AutoCloseImage : MonoBehaviour 
{
    public Image ShowIamge;
    Color m_color;
    public RectTransform rect;
    public AudioClip SurpriseClip;
    void Awake()
    {
        if (ShowIamge == null)
        {
            ShowIamge = GetComponent<Image>();
        }
        // The starting color is copied so the coroutine can lower its alpha and reapply it each
        // frame.
        m_color = ShowIamge.color;

        NFrame.Play2DAudio(SurpriseClip);
      
        StartCoroutine(AtuoClose());
    }

    IEnumerator AtuoClose()
    {
        if (ShowIamge != null)
        {
            while (true)
            {
                // Starting from an alpha of 1, the alpha reaches the 0.01 cutoff after about 0.99
                // seconds. A lower starting alpha ends sooner.
                m_color.a -= 1 * Time.deltaTime;
                ShowIamge.color = m_color;

                if (m_color.a <= 0.01f)
                {
                    Destroy(this.gameObject);
                    yield break;
                }
                yield return 0;
            }
        }

        yield return 0;
    }

}
