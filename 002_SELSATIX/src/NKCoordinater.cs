/*
 * Plays a skill's character action and then times the skill's phases in a coroutine. Call plays
 * CallAction on the owner's action manager and starts the runner chosen by CoordinaterType; if
 * either step fails it ends the skill with sfoCanCast. The once runner asks the owner to collect
 * targets and then waits out DEFAULTACTIONACTIVEMAX. The continuous runner checks that the action
 * keeps playing for CoordinateLenth seconds, then ends the skill normally or as interrupted. Quit
 * stops these coroutines and hands control back to the owner's execute step.
 */
using System;
using System.Collections;
using UnityEngine;

public class NKCoordinater : NKSub
{
    public NAType CallAction;

    /// <summary>
    /// 动作激活最大时间
    /// 默认为(2F)秒
    /// </summary>
    public static float DEFAULTACTIONACTIVEMAX = 2;


    public NKCoordinaterType CoordinaterType;

    /// <summary>
    /// 当发起者为持续技能时，定时简短运作时间。增加定时简短运作方便中断处理 ;
    /// 简短（秒）;
    /// </summary>
    public float CoordinateLenth = 0.5F;
    public float MaxLength;

    public void Init()
    {
        // The skill object's AM string must name an NAType member, or Enum.Parse throws.
        CallAction =(NAType)Enum.Parse(typeof(NAType),Owner.SkillObject.AM);
    }


    public void Call()
    {
        if (Owner != null && Owner.AM != null)
        {
            //播放角色动作
            bool _bPlayOK = Owner.AM.DirectPlay(CallAction, Owner.gameObject);
            //若播放成功
            if (_bPlayOK)
            {
                //创建技能制导器控制场景加载
                IEnumerator _co = null;
                // A CoordinaterType outside these two cases leaves _co null, which falls through
                // to OnFailed.
                switch (CoordinaterType)
                {
                    case NKCoordinaterType.ctNone: _co = OnceCallRunner(); break;
                    case NKCoordinaterType.ctContinue: _co = ContinueCallRunner(); break;

                }
                //开始协程
                if (_co!=null)
                {
                    StartCoroutine(_co);
                    return;
                }
            }
        }
      
        OnFailed();


    }
    public void Quit()
    {
        StopAllCoroutines();
        Owner.RequestExecute();
    }
    /// <summary>
    /// 一次协程
    /// </summary>
    /// <returns></returns>
    private IEnumerator OnceCallRunner()
    {
        // Yielding a plain value defers the rest of the runner by one frame.
        yield return 1;
        float _init = Time.time;
        bool _overtime = false;
        //首先开始进行技能判定
        if (!Owner.RequestCollect())
        {
            // A failed collect stops the runner without calling RequestEnd.
            yield break;
        }
        // Polls in 0.1 s steps until at least DEFAULTACTIONACTIVEMAX seconds, 2 by default, have
        // passed since the collect.
        while (Time.time - _init < DEFAULTACTIONACTIVEMAX)
        {
            yield return new WaitForSeconds(0.1F);

        }

        _overtime = Time.time - _init >= DEFAULTACTIONACTIVEMAX;
        if (_overtime)
        {
            OnInterrup();
        }
        else
        {
            //直接在此释放技能
            Owner.RequestRelease();
            Debug.Log("请求释放技能");
        }
        yield return 1;

    }
    /// <summary>
    /// 持续协程
    /// </summary>
    private IEnumerator ContinueCallRunner()
    {
        float _init = Time.time;
        bool _paused = false;
        //动作中断则视为被打断
        while (Time.time - _init < CoordinateLenth)
        {
            // If the action stops early, for example 0.3 s into the default 0.5 s window, the
            // skill ends as interrupted.
            if (!Owner.AM.IsPlaying(CallAction))
            {
                _paused = true;
                break;
            }
            yield return new WaitForSeconds(0.1F);

        }

        if (_paused)
        {
            OnInterrup();
        }
        else
        {
            Owner.RequestEnd(NKSkillFailedOption.sfoNone);
        }
        yield return 1;

    }
    protected void OnFailed()
    {
        Owner.RequestEnd(NKSkillFailedOption.sfoCanCast);
    }
    protected void OnInterrup()
    {
        Owner.RequestEnd(NKSkillFailedOption.sfoInterrup);
    }
}
