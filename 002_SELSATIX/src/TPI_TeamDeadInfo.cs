/*
 * One entry in the death list. TPWin_TeamState creates it and InitInfo sets its skill and role
 * icons. After Life seconds it fades all its graphics over DestroyTime, then asks its
 * TPI_TeamDeadShow to remove and destroy it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using SELSATIX.U3D.Frame;
using System.Collections.Generic;

public class TPI_TeamDeadInfo : MonoBehaviour
{
    public TPWin_TeamState teamState;
    public TPI_TeamDeadShow teamShow;
    public float DestroyTime = 0.1f;
    Color TokenColor = Color.white;
    public float Life = 7f;

    public bool isMoving = false;

    public Text label;
    public Text label1;
    public Image skillSprite;    
    public Image roleSprite;
    public Image bgsprite;
    void Awake()
    {
        transform.localPosition = Vector3.zero;

        // Invoke looks up the method by name, so renaming DestoryObj would stop the fade without
        // any compile error.
        Invoke("DestoryObj",Life);
    }

    public void InitInfo(TP_RaidBattle_DataCollector.BattleRecord br, Sprite skillsr, Sprite rolesr, TPI_TeamDeadShow _teamdeadShow)
    {
        skillSprite.sprite = skillsr;
        roleSprite.sprite = rolesr;
        teamShow = _teamdeadShow;
    }


    public void DestoryObj()
    {
        // Uses Unity's overloaded null check, so nothing starts if the object has already been
        // destroyed, for example when the list dropped it early.
        if (this == null) return;
        StartCoroutine(AutoDestroy());
    }
    public IEnumerator AutoDestroy()
    {
        // Keeps DestroyTime positive so the division below cannot be by zero.
        if (DestroyTime <= 0)
        {
            DestroyTime = 0.1f;
        }

        // With DestroyTime 0.1, alpha falls by 10 per second, so it drops from 1 to about 0 during
        // the 0.1-second loop.
        float aphalSpeed = 1 / DestroyTime;
        float startTime = Time.time;
        while (Time.time - startTime < DestroyTime)
        {
            TokenColor.a -= aphalSpeed * Time.deltaTime;

            if (skillSprite != null)
                skillSprite.color = TokenColor;

            if (label != null)
                label.color = TokenColor;

            if (label1 != null)
                label1.color = TokenColor;
            if(bgsprite)
            bgsprite.color = TokenColor;

            if(roleSprite!=null)
            roleSprite.color = TokenColor;

            yield return 0;
        }

        // Removal is left to the show component. Without one, the entry stays in place, faded but
        // not destroyed.
        if(teamShow!=null)
            teamShow.SubObj(gameObject);
    }

}
