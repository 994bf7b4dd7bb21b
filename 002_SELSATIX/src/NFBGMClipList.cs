/*
 * Holds a list of background music clips assigned in the inspector.
 */
using UnityEngine;

public class NFBGMClipList : MonoBehaviour {

    public AudioClip[] ClipList;
}
