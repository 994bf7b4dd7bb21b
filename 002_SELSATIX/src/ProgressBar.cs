/*
 * Drains an Image's fill from 1 to 0 over a set time: StartBar arms it, and NotifyUpdate, which
 * ProgressBarManager calls each frame for bars added to it, advances it.
 */
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;

public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    Image m_Progress;

    [SerializeField]
    float totTime;
    [SerializeField]
    float curTime;
    [SerializeField]
    bool isRunning;

	public void StartBar(float time, Image progress)
	{
        totTime = time;
        curTime = 0f;
        m_Progress = progress;

        isRunning = true;
	}

    public bool IsRunning()
    {
        return isRunning;
    }

    public void NotifyUpdate()
    {
        if (isRunning)
        {
            curTime += Time.deltaTime;

            // E.g. totTime 2 and curTime 0.5 give fill 0.75; the last step can overshoot below
            // zero, which fillAmount clamps.
            float cut = (totTime - curTime) / totTime;
            m_Progress.fillAmount = cut;

            if (curTime >= totTime)
            {
                isRunning = false;
            }
        }
    }
}
