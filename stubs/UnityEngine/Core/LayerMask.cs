// Stand-in for UnityEngine's LayerMask (layer names: "Default" is 0, others get 8, 9, ... as first asked for).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int> { { "Default", 0 } };
        static int s_NextLayer = 8;
        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static int NameToLayer(string layerName)
        {
            if (s_Layers.TryGetValue(layerName, out int layer)) return layer;
            if (s_NextLayer > 31) return -1;
            s_Layers[layerName] = s_NextLayer;
            return s_NextLayer++;
        }

        public static string LayerToName(int layer)
        {
            foreach (KeyValuePair<string, int> pair in s_Layers)
            {
                if (pair.Value == layer) return pair.Key;
            }
            return "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
