/*
 * Fills a hero card from a unit: the unit symbol selects the static hero data, whose icon key and
 * localized name fill the image and the text.
 */
using System;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// TPI_Res_HeroToken 死亡英雄信息
/// </summary>
public class TPI_Res_HeroToken : MonoBehaviour
{
    public Text mTxtName;
    public string mName;
    public Image mHeroIcon;
    public Button Control;

    public void Init(NUnit _unit)
    {
        string _heroID = _unit.GetUnitSymbol();
        // A null or empty symbol returns before anything is set, leaving mName and the display
        // unchanged.
        if (_heroID == null || _heroID.Equals(string.Empty))
            return;
        NHeroData mHeroData = NResourceManager.Instance.HeroStaticDic[_heroID];
        Sprite mSprite = NAtlasManager.Atlas[mHeroData.icon];
        if (mSprite != null)
        {
            mHeroIcon.sprite = mSprite;
        }
        mName = _unit.m_UnitName;
        mTxtName.text = NLocalize.Text(mHeroData.hero_name);
    }

}
