/*
 * Spawns a copy of an effect template under a mirrored sprite made on an owner's mount, and later
 * destroys that copy. Begin finds the mount by the template's MirrMount name and builds the mirror
 * with its sync flags. It stores the copy so that EndEffect can remove it.
 */
using UnityEngine;

/// <summary>
/// 特效
/// </summary>
public class NEffect : MonoBehaviour
{
    public SELSATIX.U3D.Sprite.NEeffctSprite Mod_Efft;

    [HideInInspector]
    public GameObject Mod_Efft_Obj = null;
    /// <summary>
    /// 开始执行
    /// </summary>
    public void Begin(SELSATIX.U3D.ISpriteOwner _owner,int _FromActionType = 0)
    {
       
        Transform parent = _owner.GetMount(Mod_Efft.MirrMount.ToString());
        
        
        SELSATIX.U3D.Sprite.NSMirroredSprite m_mirrSp = SELSATIX.U3D.Sprite.NSMirroredSprite.CreateMirror(parent, Mod_Efft.Sync_Pos, Mod_Efft.Sync_Scale, Mod_Efft.Sync_Rota);
        // When no mirror is created, nothing is spawned and Mod_Efft_Obj keeps its earlier value.
        if (m_mirrSp != null)
        {
            GameObject obj = GameObject.Instantiate(Mod_Efft.gameObject) as GameObject;
            // Assigning parent keeps the world pose, so the local pose is reset next to put the
            // copy at the mirror's origin.
            obj.transform.parent = m_mirrSp.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;

            Mod_Efft_Obj = obj;
        }
    }


    // 特效销货
    public void EndEffect()
    {
        // This destroys the instance stored in Mod_Efft_Obj, not the template object.
        if (Mod_Efft_Obj != null)
        {
            Destroy(Mod_Efft_Obj);
            Mod_Efft_Obj = null;
        }
    }
}
