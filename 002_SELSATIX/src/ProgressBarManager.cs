/*
 * Static registry that ticks each registered ProgressBar from its own Update. The first instance
 * to wake becomes the registry, AddBar does nothing before then, and destroyed bars left in the
 * list are skipped.
 */
using UnityEngine;
using System.Collections.Generic;


public class ProgressBarManager : MonoBehaviour
{
    public List<ProgressBar> progressList;

    static ProgressBarManager mInstance = null;

    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
    }

    public static void AddBar(ProgressBar bar)
    {
        if (mInstance == null)
        {
            return;
        }

        mInstance.progressList.Add(bar);
    }

    void Update()
    {
        foreach (var bar in progressList)
        {
            if (bar != null)
            {
                bar.NotifyUpdate();
            }
        }
    }
}
