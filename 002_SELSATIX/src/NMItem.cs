/*
 * Keeps an item object attached to a mount point of the NMount on the same object by copying the
 * mount's world position and rotation every frame.
 */
using UnityEngine;

[AddComponentMenu("NFrame/NMount/NMItem")]
[RequireComponent(typeof(NMount))]
public class NMItem : MonoBehaviour
{
    public NMountType Mount;
    public GameObject Item;

    protected Transform MountedTransform;

    protected NMount Owner;

    private void Awake()
    {
        Owner = GetComponent<NMount>();
        
    }

    private void Start()
    {
        if(Owner == null)
        {
            return;
        }

        MountedTransform = Owner[Mount];

        Repos();
        if(Item != null && !Item.activeInHierarchy)
        {
            Item.SetActive(true);
        }
    }

    /// <summary>
    /// LateUpdate runs after all Update calls, so the item follows the mount after the mount has
    /// moved this frame.
    /// </summary>
    private void LateUpdate()
    {
        Repos();
    }

    void Repos()
    {
        if(MountedTransform == null || Item == null)
        {
            return;
        }
        Item.transform.position = MountedTransform.position;
        Item.transform.rotation = MountedTransform.rotation;
    }
}
