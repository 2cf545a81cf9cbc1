// Stand-in for UnityEngine's LayerMask (layer names: "Default" is 0, others get 8, 9, ... as first asked for).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int> { { "Default", 0 } };
        static int s_NextLayer = 8;
        int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for any name not set up in the project, while here -1 comes only
            // once layers up to 31 are all handed out.
            if (s_Layers.TryGetValue(layerName, out int layer)) return layer;
            if (s_NextLayer > 31) return -1;
            s_Layers[layerName] = s_NextLayer;
            return s_NextLayer++;
        }
    }
}
