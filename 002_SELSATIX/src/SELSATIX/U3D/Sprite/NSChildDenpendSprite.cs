/*
 * Destroys its own object once it has no children, checking every two seconds from two seconds
 * after Awake.
 */
using UnityEngine;

namespace SELSATIX.U3D.Sprite
{
    public class NSChildDenpendSprite : NSprite
    {
        protected override void Awake()
        {
            base.Awake();

            this.InvokeRepeating("CheckChildren", 2.0f, 2.0f);
        }

        private void CheckChildren()
        {
            if (transform.childCount <= 0)
            {
                Destroy(gameObject);
            }
        }


    }
}
