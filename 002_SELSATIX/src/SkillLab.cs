/*
 * Slides a UI panel sideways with DOTween. Start records the local position. MoveOut tweens to 430
 * units right of it and MoveIn tweens back to it, both over one second with an OutCubic ease.
 * SetUpdate(true) lets the tweens run even while Time.timeScale is zero.
 */
using UnityEngine;
using DG.Tweening;

public class SkillLab : MonoBehaviour {

    private RectTransform rectTransform;
    public bool explandState;
    public Vector3 outPosition;
    public Vector3 inPosition;
    public Vector3 startPosition;


    void Start () {
        rectTransform = GetComponent<RectTransform>();
        explandState = false;
        startPosition = rectTransform.localPosition;
	}
	
    public void MoveOut()
    {
        outPosition = new Vector3(startPosition.x + 430f, startPosition.y, 0f);
        rectTransform.DOLocalMove(outPosition, 1f).SetUpdate(true).SetEase(Ease.OutCubic);
        explandState = true;
    }

    public void MoveIn()
    {
        rectTransform.DOLocalMove(startPosition, 1f).SetUpdate(true).SetEase(Ease.OutCubic);
        explandState = false;
    }

}
