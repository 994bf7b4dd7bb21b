/*
 * Test harness. Four on-screen buttons each register DBM data at the focus object's position, with
 * a different first argument and numbers. Each button then makes every listed role Dodge, which
 * teleports it to the safe point that NDBM_Manager.Instance returns for its position. Start takes
 * the manager from the children if none is assigned, and turns this object to face the focus.
 */
using UnityEngine;
using SELSATIX.U3D.Frame.NDBM;

public class TT_DBM_USE : MonoBehaviour {

	public NDBM_Manager m_DBMManager;
	public GameObject fouces;

    public TT_RoleRun[] Roles;


	// Use this for initialization
	void Start () {
	    if (m_DBMManager == null)
	    {
	        m_DBMManager = GetComponentInChildren<NDBM_Manager>();
	    }

        // Without a focus object the facing step is skipped, but the buttons still read
        // fouces.transform on every click.
        if (fouces!=null)
        {
            transform.LookAt(fouces.transform.position);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        GUILayout.BeginVertical();

        if (GUILayout.Button("YModel"))
        {
            if (m_DBMManager != null)
            {
                m_DBMManager.AddDBMData(1, fouces.transform.position, 10,0, 2,this.gameObject,this.gameObject);
                   
                // Roles must be assigned; every element's Dodge is called once per click.
                foreach (TT_RoleRun each in Roles)
                {
                    each.Dodge();
                }
            }
        }

        if (GUILayout.Button("ZModel"))
        {
            m_DBMManager.AddDBMData(2, fouces.transform.position, 5,0,2, this.gameObject,this.gameObject);

            foreach (TT_RoleRun each in Roles)
            {
                each.Dodge();
            }
        }

        if (GUILayout.Button("ZExModel"))
        {
            m_DBMManager.AddDBMData(3, fouces.transform.position, 10,0 ,2, this.gameObject,this.gameObject);
            
            foreach (TT_RoleRun each in Roles)
            {
                each.Dodge();
            }
        }

        if (GUILayout.Button("XModel"))
        {
            m_DBMManager.AddDBMData(4, fouces.transform.position, 15,4, 2, this.gameObject,this.gameObject);

            foreach (TT_RoleRun each in Roles)
            {
                each.Dodge();
            }
        }


        GUILayout.EndVertical();
    }
}

public class TT_RoleRun : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Dodge()
    {
        if (NDBM_Manager.Instance != null)
        {
            // Dodge uses the static Instance, not the harness's m_DBMManager field, so it does
            // nothing when no instance is set.
            Vector3 dest = NDBM_Manager.Instance.GetNDBMSafePoint(transform.position);

            // The move is instant, with no interpolation.
            transform.position = dest;
        }
    }
}
