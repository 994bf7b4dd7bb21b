/*
 * Holds a light map texture for a battle map, set in the Inspector.
 */
using UnityEngine;

public class BattleMapdata : MonoBehaviour {
	public Texture2D LightMap;
}
