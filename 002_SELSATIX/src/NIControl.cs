/*
 * Base class for UI controls: it gives each control a name that defaults to its GameObject's name,
 * finds its parent window in Start, and keeps an event-enabled flag that subclasses can reroute.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;

public class NIControl : NVisibleObject {

    #region Attr
    public float m_Aphal;

    public string Namle;
    #endregion

    private bool m_CanEvent = true;
    public NIWindow Window;
    #region Prperty
    /// <summary>
    /// Reads and writes go through the virtual Get/Set pair, so a subclass can change where the
    /// flag is kept.
    /// </summary>
    public bool CanEnvent
    {
        get
        {
            return GetCanEnvent();
        }
        set
        {
            SetCanEnvent(value);
        }
    }
    protected virtual bool GetCanEnvent()
    {
        return m_CanEvent;
    }

    protected virtual void SetCanEnvent(bool _can)
    {
        m_CanEvent = _can;
    }
    #endregion

    #region Unity
    protected virtual void Awake()
    {
        if(string.IsNullOrEmpty(Namle))
            Namle = gameObject.name;
    }
    protected virtual void OnEnable()
    {
        if (string.IsNullOrEmpty(Namle))
            Namle = gameObject.name;
    }
    protected override void Start()
    {
        base.Start();
        // GetComponentInParent checks this object first, then its ancestors.
        Window = transform.GetComponentInParent<NIWindow>();
    }
    #endregion

    #region Funcs
    protected virtual float GetAlpha()
    {
        
        return 1.0f;
    }

    protected virtual void SetAlpha(float _a)
    {
         m_Aphal = _a;
    }

    #endregion





}
