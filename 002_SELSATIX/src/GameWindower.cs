/*
 * Holds a static Instance that points to the component whose Awake ran last; panel button handlers
 * call the static ShowTip.
 */
using System;
using SELSATIX.U3D.Frame;
using Norribex;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameWindower : MonoBehaviour
{
    public static GameWindower Instance;

	protected void Awake () 
    {
        Instance = this;
	}

	private void Start () 
    {
	}

    public static NIWindow ShowTip()
    {
        NIWindow win = null;
        return win;
    }
}
