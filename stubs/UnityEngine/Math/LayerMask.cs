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

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        // Index of the layer with this name, or -1 when there is none.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++)
                if (layerNames[i] == layerName) return i;
            return -1;
        }
    }
}
