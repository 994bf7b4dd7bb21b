/*
 * Runs a timed effect. WakeUp creates an enumerator that FixedUpdate steps by hand once per fixed
 * tick, and each step moves Percent from 0 toward 1 over Life seconds. When the time is up, End
 * clears the runner and applies the configured end action to the object. FixedUpdate deactivates
 * the object whenever there is no runner or the runner has finished.
 */
using System;
using System.Collections;
using UnityEngine;

public class NFXSprite : MonoBehaviour
{
    public enum EndActionType
    {
        oaNone = 0,
        oaDestroy = 1,
        oaActive = 10,
        oaDisActive = 11,
        oaMessage = 51
    }

    public NFXSprite.EndActionType ActionForEnd;
    public float Life;
    [SerializeField]
    protected float mPercent;
    protected IEnumerator mRunner;

    public NFXSprite()
    {
        // Makes destroying the object the default end action.
        this.ActionForEnd = NFXSprite.EndActionType.oaDestroy;
    }

    public static void Action(GameObject Obj, NFXSprite.EndActionType action, object message)
    {
        if (Obj == null || action == NFXSprite.EndActionType.oaNone)
        {
            return;
        }
        switch (action)
        {
            case NFXSprite.EndActionType.oaDestroy:
                // The destroy is delayed by 0.01 seconds rather than done at once.
                Destroy(Obj.gameObject, 0.01f);
                break;
            case NFXSprite.EndActionType.oaDisActive:
                Obj.SetActive(false);
                break;
            case NFXSprite.EndActionType.oaActive:
                Obj.SetActive(true);
                break;
            case NFXSprite.EndActionType.oaMessage:
                break;
        }
    }

    private void FixedUpdate()
    {
        if (this.mRunner != null)
        {
            // MoveNext runs one step of the runner. It returns false once End has run inside it,
            // and the object is then deactivated.
            if (!this.mRunner.MoveNext())
            {
                base.gameObject.SetActive(false);
            }
        }
        else
        {
            base.gameObject.SetActive(false);
        }
    }

    protected virtual IEnumerator __SpriteRunner()
    {
        float StartTime = Time.time;
        float LivingTime = 0f;
        this.mPercent = 0f;
        // Percent is LivingTime / Life, taken before each wait; for example, Life 2 with 0.5 s
        // gone gives 0.25. If Life is zero or less, the loop is skipped and Percent goes straight
        // to 1.
        while (LivingTime < this.Life)
        {
            this.mPercent = LivingTime / this.Life;
            yield return 0;
            LivingTime = Time.time - StartTime;
        }
        this.mPercent = 1f;
        this.End();
    }

    public virtual void End()
    {
        this.mRunner = null;
        Action(base.gameObject, this.ActionForEnd, null);
    }

    public void WakeUp()
    {
        this.WakeUp(this.Life);
    }

    public virtual void WakeUp(float life)
    {
        this.Life = life;
        this.mPercent = 0f;
        // A live runner is replaced only when the component is disabled. Otherwise the current run
        // keeps its start time but is checked against the new Life, because the loop reads Life on
        // every step.
        if (this.mRunner == null)
        {
            this.mRunner = this.__SpriteRunner();
            base.gameObject.SetActive(true);
        }
        else if (!base.enabled)
        {
            this.mRunner = this.__SpriteRunner();
            base.gameObject.SetActive(true);
            base.enabled = true;
        }
    }

    /// <summary>
    /// Stays between 0 and 1 while running and reads 1 once the run ends.
    /// </summary>
    public float Percent
    {
        get
        {
            return this.mPercent;
        }
    }
}
