/*
 * When this object is destroyed, spawns Mod_CreatedWhenDead as a sibling with the same world
 * position and local scale.
 */
using UnityEngine;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// 销毁时创建对象脚本
    /// </summary>
    public class NSDeadCreater : MonoBehaviour
    {

        //-----------Events-----------

        // 在对象销毁时创建的预设
        public GameObject Mod_CreatedWhenDead = null;

        //-----------Method-----------

        private void OnDestroy()
        {
            if (this.Mod_CreatedWhenDead != null)
            {
                GameObject obj = (GameObject)GameObject.Instantiate(Mod_CreatedWhenDead);
                // The parent is set first, so the position that follows is applied in world space.
                obj.transform.parent = transform.parent;
                obj.transform.position = transform.position;
                obj.transform.localScale = transform.localScale;
            }
        }
    }
}
