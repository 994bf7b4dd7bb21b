/*
 * Maps a collider's object to its NUnit, so NCEdge trigger hits can find the unit.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TPRelationUnit : MonoBehaviour
{
	public NUnit m_NUnit;
}
