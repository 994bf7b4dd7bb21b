/*
 * Ranking row whose bar width follows a rolling damage number as a fraction of the top damage
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
public class TPI_SettlementRoleRankController : MonoBehaviour {
    public Image BarImage;
    public TPI_RollingNuber Nuber;
    public float DamageHunterNum;
    public Image RoleIcon;
    protected Vector2 ImageSize;
    protected float Width;

    float MaxDps;
    float DDps;
    private void Awake()
    {
        if(BarImage != null)
        {
            // The bar's design width is stored once and used as the full-width reference.
            ImageSize = BarImage.rectTransform.sizeDelta;
            Width = ImageSize.x;
        }

    }

    public void init(float HuterNum, Sprite _RoleIcon, float MaxHurt)
    {
        MaxDps = MaxHurt;
        // DDps is the gap between this row's value and the top value. Update resizes the bar each
        // frame while the rolling number's gap to the maximum is still more than that gap plus
        // 0.01.
        DDps = MaxHurt - HuterNum;
        if (Nuber!= null)
        {
            Nuber.SetNumber(HuterNum);
        }
        if(RoleIcon != null)
        {
            RoleIcon.sprite = _RoleIcon;
        }
        // Example: a maximum of 1000 and a current number of 250 give a bar a quarter of Width
        // wide.
        float ratio = Nuber.m_CurrentNum / MaxDps;
        ChangeSize(ratio);
    }
    public void ChangeSize(float _Ratio)
    {
        ImageSize.x = Width * _Ratio;
        BarImage.rectTransform.sizeDelta = ImageSize;
    }

    void Update()
    {
        if(MaxDps - Nuber.m_CurrentNum >DDps +0.01)
        {
            float ratio = Nuber.m_CurrentNum / MaxDps;
            ChangeSize(ratio);
        }
    }
}
