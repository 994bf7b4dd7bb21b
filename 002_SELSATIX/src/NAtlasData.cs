/*
 * On Awake, passes its sprite list to the shared atlas when one exists, and empties the list when
 * the object is destroyed.
 */
using System.Collections.Generic;
using Norribex;
using UnityEngine;
using SELSATIX.U3D.Frame;


public class NAtlasData : MonoBehaviour
{
    public List<Sprite> m_Sprites;

    private void Awake()
    {
        if( NAtlasManager.Atlas != null)
        {
            NAtlasManager.Atlas.ResisterSprites(m_Sprites);
        }
    }

    public void OnDestroy()
    {
        if (m_Sprites != null)
        {
            m_Sprites.Clear();
        }
    }
}
