/*
 * Base for team sub-behaviours: Awake finds the owning NBTeam among the parents, Open and Close
 * toggle enabled, and Load and Runer are empty hooks for subclasses.
 */
using UnityEngine;



public class NBTeamSub : MonoBehaviour
{
    protected NBTeam Owner;
    
    protected virtual void Awake()
    {
        Owner = GetComponentInParent<NBTeam>();
    }

    public virtual void Load()
    {

    }

    public virtual void Open()
    {
        enabled = true;
    }

    public virtual void Close()
    {
        enabled = false;
    }
    
    public virtual void Runer()
    {
        
    }

}
