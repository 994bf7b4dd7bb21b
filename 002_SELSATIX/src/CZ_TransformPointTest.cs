using UnityEngine;

public class CZ_TransformPointTest : MonoBehaviour {

    public GameObject someObject;
    // Use this for initialization
    void Awake()
    {
        Debug.Log("before------transform.position----" + transform.position);
        //获取 直接 右方 2 m 坐标
        Vector3 _thePos = transform.TransformPoint(Vector3.right * 2.0f);

        Debug.Log("after------transform.position----" + transform.position + "----thePos----" + _thePos);

        // This runs in Awake, so someObject must be assigned in the inspector.
        Instantiate(someObject, _thePos, someObject.transform.rotation);
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
