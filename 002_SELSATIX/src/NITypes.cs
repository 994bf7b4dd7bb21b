/*
 * Empty class with only a parameterless constructor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;


public class NITypes
{
    public NITypes()
    {
    }
}
