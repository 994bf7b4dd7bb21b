/*
 * Holds a mount type and sync flags for mirrored effects and, on start, schedules its own Dead
 * call after Life seconds.
 */
using UnityEngine;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// 中心体精灵脚本
    /// </summary>
    public class NEeffctSprite : NSprite
    {
        public NMountType MirrMount;
        public bool Sync_Pos;
        public bool Sync_Scale;
        public bool Sync_Rota;

        private bool m_Continue = true;

        void Start()
        {
            // 独立消失时间到时销毁
            Invoke("Dead", Life);
        }
    }
}
