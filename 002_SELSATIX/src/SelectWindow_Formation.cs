/*
 * Activates exactly one of three selection windows, chosen by FormationNum 1, 2 or 3, and
 * deactivates the other two. Any other number only logs and leaves all three windows as they were.
 * FormationNum must be set before FormationButton is called.
 */
using UnityEngine;

public class SelectWindow_Formation : MonoBehaviour {
    public int FormationNum;
    public GameObject SelectWindowObject1;
    public GameObject SelectWindowObject2;
    public GameObject SelectWindowObject3;


    public void FormationButton()
    {
        if(FormationNum == 1)
        {
            SelectWindowObject1.SetActive(true);
            SelectWindowObject2.SetActive(false);
            SelectWindowObject3.SetActive(false);
        }
        else if(FormationNum == 2)
        {
            SelectWindowObject1.SetActive(false);
            SelectWindowObject2.SetActive(true);
            SelectWindowObject3.SetActive(false);
        }
        else  if(FormationNum == 3)
        {
            SelectWindowObject1.SetActive(false);
            SelectWindowObject2.SetActive(false);
            SelectWindowObject3.SetActive(true);
        }
        else
        {
            Debug.Log("Error");
        }
    }
}
