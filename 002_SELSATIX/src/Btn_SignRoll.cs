/*
 * Sets the animator bool isSign to false when the sign-in data's isSign is 0, true otherwise, each
 * time the object is enabled.
 */
using UnityEngine;

public class Btn_SignRoll : MonoBehaviour
{
    public Animator animator;
	public void Roll()
	{
        if(JW_Data.Get_SignGetVO().isSign == 0)
        {
            animator.SetBool("isSign" , false);
        }
        else
        {
            animator.SetBool("isSign", true);
        }
    }
    private void OnEnable()
    {
        Roll();
    }
}
