/*
 * Makes a sprite object copy the world position, overall scale and rotation of another Transform.
 * MirrFrom copies all three at once, and LateUpdate then re-copies only the parts whose sync flags
 * are set, so the mirror catches up after that frame's Update has moved the source. CreateMirror
 * builds a new GameObject named after the source, parents it under the shared sprite root
 * (creating the root first if it is absent), then attaches and initialises the component.
 */
using UnityEngine;

namespace SELSATIX.U3D.Sprite
{
    public class NSMirroredSprite : NSChildDenpendSprite
    {
        public Transform TransMirr;
        public bool Async_Pos;
        public bool Async_Scale;
        public bool Async_Rota;

        public void MirrFrom(Transform Mirr, bool pos_sync, bool scale_sync, bool rota_sync)
        {
            TransMirr = Mirr;
            transform.position = TransMirr.position;
            // lossyScale is the source's world scale; assigning it to localScale reproduces that
            // size only while this object's parent has unit scale.
            transform.localScale = TransMirr.lossyScale;
            transform.rotation = TransMirr.rotation;
            Async_Pos = pos_sync;
            Async_Scale = scale_sync;
            Async_Rota = rota_sync;
        }

        /// <summary>
        /// Leaves the three sync flags as they were, so the mirror keeps whatever following
        /// behaviour it already had.
        /// </summary>
        public void MirrFrom(Transform Mirr)
        {
            TransMirr = Mirr;
            transform.position = TransMirr.position;
            transform.localScale = TransMirr.lossyScale;
            transform.rotation = TransMirr.rotation;
        }

        void LateUpdate()
        {
            if (TransMirr != null)
            {
                if (Async_Pos)
                    transform.position = TransMirr.position;

                if (Async_Scale)
                    transform.localScale = TransMirr.lossyScale;

                if (Async_Rota)
                    transform.rotation = TransMirr.rotation;
            }
        }

        public static NSMirroredSprite CreateMirror(Transform From)
        {
            // With every flag false, the mirror is a one-time snapshot that never follows the
            // source afterwards.
            return CreateMirror(From, false, false, false);
        }

        public static NSMirroredSprite CreateMirror(Transform From, bool pos_sync, bool scale_sync, bool rota_sync)
        {
            if (NSprite.SPRITEROOT == null)
                NSprite.CreateROOT();

            var o = new GameObject("Mirr_" + From.name);
            o.transform.SetParent(NSprite.SPRITEROOT.transform);

            var s = o.AddComponent<NSMirroredSprite>();
            s.MirrFrom(From, pos_sync, scale_sync, rota_sync);

            return s;
        }
    }
}
