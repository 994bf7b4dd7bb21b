/*
 * Inspector data read by NAction.GetDirector: asked about DirectTo, the action answers Director.
 */
using UnityEngine;

[RequireComponent(typeof(NAction))]
[AddComponentMenu("NFrame/NAction/NADirector")]
public class NADirector : MonoBehaviour {
	public NAType DirectTo;
	public NADirectorType Director;
}
