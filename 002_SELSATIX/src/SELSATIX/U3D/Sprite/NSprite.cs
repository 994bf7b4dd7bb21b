/*
 * Serves as the base for sprite components. The first instance to wake creates one shared root
 * GameObject, which carries an NSpriteRoot component and gathers sprites and mirrors under it.
 * Start marks a sprite as in use, and Dead passes control to the overridable OnDead, which by
 * default clears that mark and deactivates the object.
 */
using UnityEngine;

namespace SELSATIX.U3D.Sprite
{
    public abstract class NSprite : MonoBehaviour
    {
        public enum SpriteDeadActoin
        {
            oaDestroy = 0,
            oaNoting = 1,
            oaDisable = 2,
        }

        /// <summary>
        /// Shared by all sprites. It is created lazily by Awake or CreateMirror and only when it
        /// tests null, so a destroyed root is rebuilt at the next check.
        /// </summary>
        public static GameObject SPRITEROOT;

        public float Life;
        public SpriteDeadActoin OverAction;
        public ISpriteOwner m_Owner;

        public bool isUsing;

        protected virtual void Awake()
        {
            if (SPRITEROOT == null)
                CreateROOT();
        }

        protected static void CreateROOT()
        {
            SPRITEROOT = new GameObject("__SpriteWorldRoot");
            SPRITEROOT.AddComponent<NSpriteRoot>();
            SPRITEROOT.transform.parent = null;
        }

        protected virtual void Start()
        {
            isUsing = true;
        }


        public void Dead()
        {
            OnDead();
        }

        protected virtual void OnDead()
        {
            isUsing = false;
            gameObject.SetActive(false);
        }

        private void DoDead()
        {
            switch (OverAction)
            {
                case SpriteDeadActoin.oaDestroy: Destroy(gameObject); break;
                case SpriteDeadActoin.oaDisable: { gameObject.SetActive(false); }; break;
                case SpriteDeadActoin.oaNoting: break;
            }
        }
    }
}
