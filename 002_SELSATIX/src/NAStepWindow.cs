/*
 * Base for components that sit next to an NAStep and test whether its GetPercent_Ex value lies in
 * the inclusive range PersentFrom to PersentTo. Subclasses override TrigerWindow.
 */
using UnityEngine;

[AddComponentMenu( "NFrame/NAction/TimeWinCall/NAStepWindow" )]
public abstract class NAStepWindow : MonoBehaviour
{
    protected NAStep Owner;
    public float PersentFrom = 0;
    public float PersentTo = 1;

    private void Awake()
    {
        Owner = transform.GetComponent<NAStep>();
    }

    public bool CheckWindow()
    {
        if( Owner == null )
            return false;
        return CheckWindow( Owner.GetPercent_Ex() );
    }

    public bool CheckWindow( float _Percent )
    {
        return ( _Percent >= PersentFrom && _Percent <= PersentTo );
    }

    public virtual void TrigerWindow()
    {
    }
}
