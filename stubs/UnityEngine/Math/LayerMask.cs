// Stand-in for UnityEngine.LayerMask (Unity's 32-bit layer mask and layer name table).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // Names of the 32 layers; Unity's built-ins are set, other code may fill the rest (e.g. [8] = "Ground").
        public static readonly string[] layerNames = new string[32]
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "",
        };

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        // Name of the layer, or "" when the layer has no name or is out of range.
        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= 32) return "";
            return layerNames[layer] ?? "";
        }

        // Index of the layer with this name, or -1 when there is none.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++)
                if (layerNames[i] == layerName) return i;
            return -1;
        }

        // Mask with the bits of the named layers; unknown names are skipped.
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException("layerNames");
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
