// Stand-in for the Unity engine (UnityEngine.LayerMask): a bit mask of layers, and layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers (0..7); unnamed ones are empty.
        private static readonly string[] s_BuiltinNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // Names of the project's own layers 8..31, as the project settings would give them; the host fills it.
        public static readonly Dictionary<int, string> UserLayerNames = new Dictionary<int, string>();

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.m_Mask = intVal;
            return mask;
        }

        public static string LayerToName(int layer)
        {
            if (layer >= 0 && layer < s_BuiltinNames.Length)
            {
                return s_BuiltinNames[layer];
            }
            string name;
            if (layer < 32 && UserLayerNames.TryGetValue(layer, out name))
            {
                return name ?? "";
            }
            return "";
        }

        // -1 for a name no layer has.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            for (int i = 0; i < 32; i++)
            {
                if (LayerToName(i) == layerName)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
