/*
 * Holds display data for an action, which NAction.Init looks up among its children.
 */
using UnityEngine;

public class NActionInfoDesc : MonoBehaviour
{
	public Sprite ActionIcon;
	public string ActionName = string.Empty;
	public string ActionDesc = string.Empty;
	public float ActionPreTime = 0.5f;
}
