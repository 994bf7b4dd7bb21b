/*
 * Plays m_Audio on this object through the frame's audio manager, after an optional delay. It
 * waits while the object's AudioSource is playing, then removes the object unless it animates or
 * still has children.
 */
using UnityEngine;
using System.Collections;

public class NAudioSprite : MonoBehaviour
{
	public AudioClip m_Audio = null;
	public bool isLoop;
	public float delaySeconds = 0;
	public IEnumerator Start()
	{
		if (delaySeconds > 0)
			yield return new WaitForSeconds(delaySeconds);

		if (SELSATIX.U3D.Frame.NFrame.IsDone())
			SELSATIX.U3D.Frame.NFrame.AudioManager.Play3DSound(m_Audio, gameObject);
		
		if(m_Audio == null)
		{
			End ();
			yield break;
		}

		AudioSource AS = GetComponent<AudioSource>();
		if(AS != null)
		{
			while(AS.isPlaying)
				yield return null;
		}

		End ();
	}

    void End()
    {
        // An object with an Animation or Animator is left alone. Otherwise it is destroyed only if
        // it has no children when End runs, and End runs once per Start.
        if (transform.GetComponent<Animation>() != null || transform.GetComponent<Animator>() != null)
            return;

		// 如果已经没有子物体了，则删掉粒子
		if(transform.childCount ==0)
			GameObject.Destroy(gameObject, 0.1f);
	}
}
