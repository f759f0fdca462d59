// Stand-in for UnityEngine.LayerMask (Unity engine is not part of this project): a layer bit mask that converts to and
// from int, and layer names to numbers. Only Unity's built-in layers are known here (the project's layer settings are
// not part of it); other names give -1.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] sBuiltIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        int mMask;

        public static implicit operator int(LayerMask mask) { return mask.mMask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mMask = intVal;
            return m;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < sBuiltIn.Length; i++)
                if (sBuiltIn[i] != null && sBuiltIn[i] == layerName) return i;
            return -1;
        }
    }
}
