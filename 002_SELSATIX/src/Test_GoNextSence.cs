/*
 * Pressing F12 while scene 0 is loaded calls GoNextScnee on the IntroProcedure object. In is then
 * set to true, so later presses do nothing.
 */
using UnityEngine;

public class Test_GoNextSence : MonoBehaviour {

    public bool In;

    void Update()
    {
        if(In == false)
        {
            if(Application.loadedLevel == 0)
            {
                if(Input.GetKeyDown(KeyCode.F12))
                {
                    In = true;
                    GameObject.Find("IntroProcedure").GetComponent<TP_scIntro_ProcedureSequence>().GoNextScnee() ;
                }
            }
        }
    }
}
