/*
 * Base for unit child components: Awake takes the NUnit on the parent transform, and Owner ignores
 * assignment.
 */
using UnityEngine;

public class NUSub : MonoBehaviour, SELSATIX.U3D.IOwnerable<NUnit>
{
    protected NUnit mOwner;

    public NUnit Owner
    {
        get { return mOwner; }
        set { }
    }
    protected virtual void Awake()
    {
        mOwner = transform.parent.GetComponent<NUnit>();
    }
}
