/*
 * Sends the target along the waypoints with iTween at constant speed, facing along the path, and
 * makes this object look at the target on each tween update. The scene view shows the waypoints as
 * straight yellow lines and the smoothed path in red.
 */
using UnityEngine;
using System.Collections;

public class CZ_iTweenPathTest : MonoBehaviour {

    public Transform[] paths;
    public GameObject target;


    void Start()
    {
        Hashtable hash = new Hashtable();
        hash.Add("path", paths);
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("speed", 10f);
        hash.Add("movetopath", true);
        hash.Add("orienttopath", true);
        hash.Add("onupdate", "onupdate");
        //  if use the onUpate? , must Use this .....
        hash.Add("onupdatetarget", this.gameObject);

        iTween.MoveTo(target, hash);
    }

    //iTween 组合 onupdate 回调函数执行 
    void onupdate()
    {
        transform.LookAt(target.transform.position);

        Debug.LogWarning("-----name: " + this.gameObject.name + " ,pos: " + transform.position);
    }

    private void OnDrawGizmos()
    {
        iTween.DrawLine(paths, Color.yellow);
        iTween.DrawPath(paths, Color.red);
    }
}
