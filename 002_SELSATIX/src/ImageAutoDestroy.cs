/*
 * Fades the attached Image's alpha to zero and then destroys its object; Awake sets the fade rate
 * to 1 / DestoryDelayTime (0.5 gives 2 per second), or 1 when the delay isn't positive.
 */
using UnityEngine;
using UnityEngine.UI;
public class ImageAutoDestroy : MonoBehaviour 
{
    public float DestoryDelayTime = 0.5f;

    float ColorAphalChangeSpeed = 1.0f;
    Image tmpImg;
    Color color;
    void Awake()
    {
        tmpImg = GetComponent<Image>();
        color = tmpImg.color;
        if (DestoryDelayTime <= 0)
        {
            ColorAphalChangeSpeed = 1.0f;
        }
        else
            ColorAphalChangeSpeed = 1.0f / DestoryDelayTime;
    }

    void Update() 
    {
        color.a -= Time.deltaTime * ColorAphalChangeSpeed;
        tmpImg.color = color;
        if (color.a <= 0)
            Destroy(gameObject);

    }
}
