/*
 * Runs one action at a time for its parent object. Awake disables updates, finds the player and
 * transer, and starts a coroutine. That coroutine initialises each child NAction in turn, keyed by
 * type, then enables Update and starts the next or default action. Play sends special types to the
 * transer, restarts the current action, or lets a director either start the new one now or queue
 * it in Next. Update ends the current action when its update returns false, then starts whatever
 * is queued or the default. Current becomes non-null only through OnActionBegin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("EG/Album/AlbumManager")]
public class NActionManager : MonoBehaviour 
{
    public GameObject Owner;
    //全局播放器
    public NAPlayer Player;
    public NATranser Transer;

    //动作集合
    public Dictionary<NAType, NAction> SubActions;
    //当前执行的动作
    public NAction Current;
    //最后执行的动作
    public NAction LastAction;

    //默认渐入渐出的时间
    public float DefaultFadingLength = 0.1f;
    public NADirectorType DefaultDirector = NADirectorType.adtFade;
    //下一次转换的动作
    public NAAlbumNagivate Next = new NAAlbumNagivate(NAType.atNone, NADirectorType.adtNone);

    public NAType CurrentType
    {
        get
        {
            if (Current == null)
            {
                return NAType.atNone;
            }

            return Current.Type;
        }
    }

    #region Init

    public void Awake()
    {
        // Disabled until LoadActions finishes, so Update does not run against an empty action
        // table.
        enabled = false;

        if (Player == null)
        {
            Player = transform.GetComponent<NAPlayer>();
        }

        if (transform.parent != null)
        {
            // Owner defaults to the parent object and overrides any inspector value whenever a
            // parent exists.
            Owner = transform.parent.gameObject;
        }
        if (Transer == null)
        {
            Transer = GetComponentInChildren<NATranser>();
        }
        if (Transer != null)
        {
            Transer.SetCallBack(BeginTrans, OnTrans, AfterTrans);
        }
        SubActions = new Dictionary<NAType, NAction>(); 
        StartCoroutine(LoadActions());
    }

    /// <summary>
    /// Special actions start directly, with this object as the caster.
    /// </summary>
    protected bool BeginTrans(NAType _type)
    {
        return DirectPlay(_type, this.gameObject);
    }

    protected bool OnTrans(NAType _type)
    {
        // Returns true in both branches, so it accepts any type.
        if (CurrentType != _type)
        {
            return true;
        }
        return true;
    }

    protected bool AfterTrans(NAType _type)
    {
        // Stops only if the finished special action is still current, so a newer action is not cut
        // off.
        if (CurrentType == _type)
        {
            Stop();
        }
        return true;
    }

    public IEnumerator LoadActions()
    {
        yield return null;

        NAction[] _subs = transform.GetComponentsInChildren<NAction>();
        if (_subs!=null)
        {
            if (SubActions==null)
            {
                SubActions = new Dictionary<NAType, NAction>();
            }
            else if (SubActions.Count>0)
            {
                SubActions.Clear();
            }

            for (int i = 0,iMax = _subs.Length ; i <iMax; i++)
            {
                // Only the first child of each type is registered; later duplicates are skipped
                // and never initialised.
                if (_subs[i]!=null&&!SubActions.ContainsKey(_subs[i].Type))
                {
                    var it=_subs[i].Init(this);
                    // Each action's Init iterator is stepped one frame at a time, so actions load
                    // one after another.
                    while (it.MoveNext())
                    {
                        yield return null;
                    }
                    SubActions.Add(_subs[i].Type, _subs[i]);
                }
            }
        } 
        yield return null;
        enabled = true;
        // Once loading ends, starts the queued action or the default one.
        _QueryNext();
    }

    #region NActions
    public void OnCurrentActionEnd()
    {
        if (Current != null)
        {
            Current.End();
            LastAction = Current;
            Current = null;
        }
        _QueryNext();
    }
    #endregion

    #endregion

    void Update()
    {
        if (!enabled)
        {
            return;
        }
        if (Current != null)
        {
            // A false return from ActionUpdate means the current action has finished.
            if (!Current.ActionUpdate())
            {
                OnCurrentActionEnd();
            }
        }
        else
        {
            // With no current action, every frame tries to start the next or default action.
            OnCurrentActionEnd();
        }
    }

    #region 动作执行

    public bool Play(NAType Type)
    {
        return Play(Type, null);
    }

    public bool Play(NAType _type,object _param)
    {


        if (_type == NAType.atNone)
        {
            return false;
        }

        // Types from stBegin upward go to the transer, and only while the current action is idle
        // or move. They report true even when nothing was played.
        if(_type>=NAType.stBegin)
        {
            if(Transer!=null)
            {
                if (CurrentType == NAType.atIdel || CurrentType == NAType.atMove)
                {
                    Transer.Play(_type, _param);
                }
            }
            return true;
        }

        NADirectorType Director = DefaultDirector;
        Next.Clear();
        if (Current != null)
        {
            // Playing the current type again restarts it in place, without any transition.
            if (Current.Type == _type)
            {
                Current.Begin();
                return true;
            }
            else
            {
                // The current action decides which director handles the switch to the new type.
                Director = Current.GetDirector(_type);
            }
        }

        return _Nagivate(_type, Director);
    }

    public bool DirectPlay(NAType _type, GameObject _caster)
    {
        NADirectorType Director = NADirectorType.adtDirect;

        if (CurrentType == _type)
        {
            return true;
        }
        
        if (Current!=null)
        {
            Director = Current.GetDirector(_type);
        }
        // Directors ordered before adtNextDirect start at once; later ones are refused here rather
        // than queued.
        if (Director < NADirectorType.adtNextDirect)
        {
            _BeginAction(_type, _caster);
            return true;
        }
        return false;
    }

    protected bool _Nagivate(NAType _type, NADirectorType _dirctor)
    {
        switch (_dirctor)
        {
            case NADirectorType.adtNone:
            case NADirectorType.adtDirect:
            case NADirectorType.adtFade:
                // Immediate directors start the action now, with the owner as the caster.
                return _BeginAction(_type, Owner.gameObject);
            case NADirectorType.adtNextDirect:
            case NADirectorType.adtNextFade:
                // Deferred directors wait in Next until the current action ends, and Play reports
                // false.
                Next.Set(_type, _dirctor);
                return false;
        }
        return false;
    }

    void _QueryNext()
    {
        // With nothing queued, Next.Default is used, unless the last action's director is
        // adtCanno, in which case nothing starts.
        if (Next.IsNone)
        {
            if(LastAction!=null)
            {
                if(LastAction.DefaultDirector==NADirectorType.adtCanno)
                {
                    return;
                }
            }
            Next.Default();
        }
        _BeginAction(Next.Type, this.gameObject);
        Next.Clear();
    }

    protected bool _BeginAction(NAType _type, GameObject _caster)
    {
        NAction _action = GetActionByType(_type);
        if (_action != null)
        {
            // Reset, caster and Begin run in that order. Current is not assigned here; it changes
            // only in OnActionBegin.
            _action.Reset();
            _action.Caster = _caster;
            _action.Begin();
            return true;
        }
        return false;
    }
    #endregion

    #region 状态相关
    /// <summary>
    /// KeepAction and ReleaseActoin both only report whether the given type is the current one.
    /// </summary>
    public bool KeepAction(NAType _Type)
    {
        if (Current == null || Current.Type != _Type)
        {
            return false;
        }
        return true;
    }

    public bool ReleaseActoin(NAType _Type)
    {
        if (Current == null || Current.Type != _Type)
        {
            return false;
        }
        return true;
    }

    public void Stop()
    {
        //改变当前动作状态
        if (Current != null)
        {
            Current.End();
        }
        // Unlike OnCurrentActionEnd, any queued Next is discarded, so the default action follows.
        LastAction = Current;
        Current = null;
        Next.Clear();
        _QueryNext();
    }

    public void Pause()
    {
        Player.Pause();
    }

    public void Resum()
    {
        Player.Resume();
    }

    public bool IsPlaying()
    {
        return Player.IsPlaying();
    }

    public bool IsPlaying(NAType _Type)
    {
        if (!Player.IsPlaying() || Current == null)
        {
            return false;
        }
        return Current.Type == _Type;
    }


    /// <summary>
    /// Clears state without calling End on the current action, then starts the default action.
    /// </summary>
    public void Reset()
    {
        LastAction = null;
        Current = null;
        Next.Clear();
        _QueryNext();
    }
    #endregion

    #region SnchroAnimation Event 动作帧

    public void OnAnimEvent(AnimationEvent _Event)
    {
        // Animation events carry the action type in intParameter; events meant for other types are
        // ignored.
        if (_Event.intParameter != (int)CurrentType)
        {
            return;
        }
        // Passed on to the current action's own Current.
        if (Current.Current != null)
        {
            Current.Current.OnAnimEvent(_Event);
        }
    }
    #endregion

    #region Gets And Sets

    public NAction GetActionByType(NAType _Type)
    {
        if (_Type == NAType.atNone)
        {
            return null;
        }

        // An empty table, as before loading finishes, yields null.
        if (SubActions == null || SubActions.Count< 1)
        {
            return null;
        }

        NAction _action = null;
        if (!SubActions.TryGetValue(_Type, out _action))
        {
            _action = null;
        }
        return _action;
    }
    public bool HasAction(NAType _Type)
    {
        if (_Type == NAType.atNone)
        {
            return false;
        }
        if (SubActions == null || SubActions.Count < 1)
        {
            return false;
        }

        return SubActions.ContainsKey(_Type);
    }

    /// <summary>
    /// Returns true for any type.
    /// </summary>
    public bool CanUseAction(NAType _Type)
    {
        return true;
    }

    /// <summary>
    /// Returns 0 in every case.
    /// </summary>
    public float GetActionCDPercent(NAType _Type)
    {
        if (SubActions == null)
        {
            return 0f;
        }
        return 0f;
    }

    public float GetActionCountDown(NAType _Type)
    {
        return 0f;
    }
    #endregion

    #region  EventHandle

    public void OnActionBegin(NAction _sender)
    {
        Current = _sender;
    }

    #endregion


}
