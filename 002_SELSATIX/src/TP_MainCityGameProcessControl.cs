/*
 * Stores the latest awakened instance statically and gathers every TP_MainCityNpcTask beneath it,
 * inactive ones included.
 */
using UnityEngine;

public class TP_MainCityGameProcessControl : MonoBehaviour 
{
    public static TP_MainCityGameProcessControl m_instance;
    public TP_MainCityNpcTask[] Tasks;

    void Awake()
    {
        m_instance = this;
        Tasks = GetComponentsInChildren<TP_MainCityNpcTask>(true);
    }
}
