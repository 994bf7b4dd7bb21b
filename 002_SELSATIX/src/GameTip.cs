/*
 * Closes this tip window after Delay seconds, or sooner on a left mouse click.
 */
using UnityEngine;

public class GameTip : NIWindow
{
    public float Delay = 2.0f;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Close();
        }
    }

    protected override void Start()
    {
        base.Start();

        Invoke("Close", Delay);
    }
}
