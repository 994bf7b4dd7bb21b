/*
 * Holds a Min and a Max bound of any type, serialized by Unity.
 */
using UnityEngine;

namespace Norribex {

[System.Serializable]
public struct Range<T> {
	[SerializeField]
	public T Min;
	[SerializeField]
	public T Max;
}
}
