/*
 * Selectable subclass that logs a fixed message for move, pointer down, up, enter, exit and
 * select. Each override calls the base implementation first, so the Selectable's own state
 * transitions and navigation still run before the log. Start and Update have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class TT_UISelector : Selectable
{
    void Start () 
    {
    }

    void Update () 
    {
    }
    public override void OnMove(AxisEventData eventData)
    {
        // The base OnMove does the navigation to the neighbouring selectable before the log line.
        base.OnMove(eventData);
        Debug.Log("OnMove");
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        Debug.Log("OnPointerDown");

    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        Debug.Log("OnPointerUp");

    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        Debug.Log("OnPointerEnter");

    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        Debug.Log("OnPointerExit");

    }
    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        Debug.Log("OnSelect");

    }
}
