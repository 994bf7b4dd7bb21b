/*
 * Creates boss skill tip entries by cloning a template token under this panel. Each clone gets the
 * skill icon sprite from a boss skill token and the given description text, and then starts its
 * own fade-out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TPI_BossSkillTips : MonoBehaviour {

    public TPI_BossSkillTipToken useToken;

    public float SkillIconfloatScaleRatio;
    public AnimationCurve IconMoveCurve;
    public float FlyTime;
	// Use this for initialization
	void Start () {
		// The template is hidden so that only the clones are displayed.
		if(useToken != null)
        {
            useToken.gameObject.SetActive(false);
        }
	}
	
    public void CreatTipsPlane(TPI_BossSkillToken Icon,  string Desciption)
    {
        TPI_BossSkillTipToken CloneImageIcon = GameObject.Instantiate(useToken) as TPI_BossSkillTipToken;
        // The clone is kept inactive while it is parented and reset to the local origin at unit
        // scale. PlayTipsAni activates it afterwards.
        if(CloneImageIcon.gameObject.activeInHierarchy)
        {
            CloneImageIcon.gameObject.SetActive(false);
        }
        CloneImageIcon.transform.SetParent(transform);
        CloneImageIcon.transform.localPosition = Vector3.zero;
        CloneImageIcon.transform.localRotation = Quaternion.identity;
        CloneImageIcon.transform.localScale = Vector3.one;
        StartCoroutine(PlayTipsAni(CloneImageIcon, Icon, Desciption));
    }
    public IEnumerator PlayTipsAni(TPI_BossSkillTipToken Token, TPI_BossSkillToken CloneImageIcon,  string Description)
    {
        // All the work happens in the coroutine's first step, and it ends one frame later.
        Token.icon.sprite = CloneImageIcon.SkillIcon.sprite;
        Token.Description.text = Description;
        if (!Token.gameObject.activeInHierarchy)
        {
            Token.gameObject.SetActive(true);
        }
        Token.Init();


        yield return 0;
    }
}
