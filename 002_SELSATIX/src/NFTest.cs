/*
 * Debug base class: Awake takes the T on this same object, and each frame, if one was found,
 * pressing Key calls the overridable DoTest.
 */
using UnityEngine;

public class NFTest<T> : MonoBehaviour where T :MonoBehaviour
{
    public KeyCode Key;
    protected T Owner;

    private void Awake()
    {
        Owner = transform.GetComponent<T>();
    }

    private void Update()
    {
        if(Owner == null)
        {
            return;
        }
        if (Input.GetKeyDown(Key))
        {

            DoTest();
        }
    }
    virtual protected void DoTest()
    {

    }
}
