/*
 * Shows a boss skill icon with a fill image that drains from full to empty over ShakeTime seconds
 * after Init, then plays the configured animation clip once. AutoDestroySelf removes the object
 * only after that point, so calling it while the fill is still draining has no effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPI_BossSkillShowToken : MonoBehaviour {


    public Image SkillIcon;
    public Image SkillFillAmout;
    protected float ShakeTime;
    private float StartTime;

    bool isSkillOver = false;

    public Animator Ani;

    public string AnimatiClipName;
    public void Init(Sprite _SkillSprite,  float _ShakeTime)
    {
        if(SkillIcon != null)
        {
            SkillIcon.sprite = _SkillSprite;
        }
    
        StartTime = Time.time;
        ShakeTime = _ShakeTime;
        isSkillOver = false;
    }

    private void Update()
    {
        if (!isSkillOver)
        {
            float Dtime = Time.time - StartTime;
            // Example: with ShakeTime set to 2, one second after Init the fill is 0.5.
            if (Dtime < ShakeTime)
            {
                SkillFillAmout.fillAmount = (1 - Dtime / ShakeTime);
            }
            else
            {
                SkillFillAmout.fillAmount = 0;
                isSkillOver = true;

                Ani.Play(AnimatiClipName);
            }
        }
    }

    public void AutoDestroySelf()
    {
        if(isSkillOver)
        Destroy(gameObject);
    }


}
