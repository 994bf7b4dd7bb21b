/*
 * Window jobs that run as coroutines: one fades a window's canvas alpha, one tweens a transform
 * between two reference positions, and one plays a 2D sound. Each Begin starts the job through the
 * base class only when its owner is found, and otherwise ends it at once. The shared base finds
 * the owning NIWindow lazily from OwnerTrans, first on that object and then among its parents, and
 * caches it.
 */
using System.Collections;
using UnityEngine;
using SELSATIX.U3D.Frame;

[AddComponentMenu("NFrame/NI/Window/Job/Alpha")]
public class NIWindJob_Alpha : NIWindowJob
{
    public AnimationCurve Curve;
    public float From;
    public float To;

    public override void Begin()
    {
        if (base.Owner != null)
        {
            base.Begin();
        }
        else
        {
            this.End();
        }
    }

    /// <summary>
    /// Samples the curve by normalized elapsed time, so with From 0, To 1 and Duration 0.5, at 0.25
    /// seconds x is 0.5 and alpha is Curve(0.5). The loop stops before x reaches 1, so the last
    /// step sets To exactly; with Duration 0 only To is set.
    /// </summary>
    public override IEnumerator JobRuner()
    {
        base.Owner.CavansAlpha = this.From;
        float _initTime = Time.time;
        float _x = (Time.time - _initTime) / Duration;
        float _y = 0f;
        float _dist = this.To - this.From;
        while ((Time.time - _initTime) < Duration)
        {
            _x = (Time.time - _initTime) / Duration;
            _y = this.Curve.Evaluate(_x);
            base.Owner.CavansAlpha = this.From + (_dist * _y);
            yield return 0;
        }
        base.Owner.CavansAlpha = this.To;
        yield return 0;
    }
}

public class NIWindJob_Trans : NIWindowJob
{
    public AnimationCurve Curve;
    public RectTransform From;
    public RectTransform To;

    /// <summary>
    /// Checks OwnerTrans rather than Owner, so this job can run on a transform with no NIWindow.
    /// </summary>
    public override void Begin()
    {
        if (base.OwnerTrans != null)
        {
            base.Begin();
        }
        else
        {
            this.End();
        }
    }

    public override IEnumerator JobRuner()
    {
        // With either reference missing, the coroutine ends without moving anything.
        if (this.From != null && this.To != null)
        {
            Vector3 _dist;
            base.OwnerTrans.localPosition = this.From.localPosition;
            _dist = this.To.localPosition - this.From.localPosition;
            float _initTime = Time.time;
            float _x = (Time.time - _initTime) / Duration;
            float _y = 0f;
            while ((Time.time - _initTime) < Duration)
            {
                _x = (Time.time - _initTime) / Duration;
                _y = this.Curve.Evaluate(_x);
                base.OwnerTrans.localPosition = this.From.localPosition + (_dist * _y);
                // Steps about every 0.02 seconds instead of every frame.
                yield return new WaitForSeconds(0.02f);
            }
            base.OwnerTrans.localPosition = this.To.localPosition;
            yield return 1;
        }
    }
}

public class NIWindowJob : NSJob, IWindowOwnerBy
{
    protected NIWindow mOwner;

    public NIWindow Owner
    {
        get
        {
            // The lookup runs only while nothing is cached, so an assigned or found window is
            // kept.
            if ((this.mOwner == null) && (base.OwnerTrans != null))
            {
                this.mOwner = base.OwnerTrans.GetComponent<NIWindow>();
                if (this.mOwner == null)
                {
                    NIWindow[] objs = base.OwnerTrans.GetComponentsInParent<NIWindow>();
                    if ((objs != null) && (objs.Length >= 1))
                    {
                        this.mOwner = objs[0];
                    }
                }
            }
            return this.mOwner;
        }
        set
        {
            this.mOwner = value;
        }
    }
}

public class NIWindowJob_PlayAudio : NIWindowJob
{
    public AudioClip PlayClip;

    public override void Begin()
    {
        if (base.Owner != null)
        {
            base.Begin();
        }
        else
        {
            this.End();
        }
    }

    public override IEnumerator JobRuner()
    {
        // The sound is skipped when no audio manager exists, but the job still yields once and
        // finishes.
        if (NFrame.AudioManager != null)
        {
            NFrame.AudioManager.Play2DSound(this.PlayClip);
        }
        yield return 0;
    }
}
