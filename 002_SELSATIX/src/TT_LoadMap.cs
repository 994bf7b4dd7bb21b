using UnityEngine;

/// <summary>
/// Spawns the assigned prefab once on Awake; the instance is not kept.
/// </summary>
public class TT_LoadMap : MonoBehaviour {

    public GameObject m_Go;

    void Awake()
    {
        if (m_Go != null)
        {
            GameObject obj = Instantiate(m_Go) as GameObject;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
