/*
 * Tip entry whose skill icon, description and background fade out together before the object
 * destroys itself. Init captures the current colors and starts the fade, and each frame lowers
 * every alpha by 1/DestroyTime per second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class TPI_BossSkillTipToken : MonoBehaviour {

    public Image icon;
    public Text Description;
    public Image BackGround;
    public float DestroyTime = 0.1f;

    Color IconColor;
    Color DesColor;
    Color BackGroundC;

    // Use this for initialization
    void Start () {
	
	}
	
    public void Init()
    {
        IconColor = icon.color;
        DesColor = Description.color;
        BackGroundC = BackGround.color;
        StartCoroutine(AutoDestroy());
    }

    public IEnumerator AutoDestroy()
    {
        // A time of zero or less falls back to 0.1 seconds, which avoids dividing by zero.
        if (DestroyTime <= 0)
        {
            DestroyTime = 0.1f;
        }
        float aphalSpeed = (1 / DestroyTime);
        float startTime = Time.time;
        // Example: DestroyTime 0.5 gives a speed of 2, so an alpha of 1 reaches about 0 after half
        // a second, when the object is destroyed.
        while ((Time.time - startTime) < DestroyTime)
        {

            IconColor.a -= aphalSpeed * Time.deltaTime;
            DesColor.a -= aphalSpeed * Time.deltaTime;
            BackGroundC.a -= aphalSpeed * Time.deltaTime;
            icon.color = IconColor;
            Description.color = DesColor;
            BackGround.color = BackGroundC;
            yield return 0;
        }

        Destroy(gameObject);
    }
}
