/*
 * Caches this object's RectTransform in Awake. RequireComponent makes sure the cast finds one.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class NIRectForScreen : MonoBehaviour 
{

    protected  RectTransform RectTrans;



    void Awake()
    {
        RectTrans = transform as RectTransform;
    }

    // Use this for initialization
    void Start ()
    {

	}
}
