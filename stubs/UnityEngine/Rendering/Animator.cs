// Stand-in for UnityEngine.Animator: keeps its bool parameters; nothing animates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Parameters by name hash: bool, float, int or trigger (a bool that ResetTrigger clears).
        // Runtime only, as in Unity: a clone starts with none set.
        [NonSerialized] Dictionary<int, object> parameters = new Dictionary<int, object>();

        // Stable FNV-1a hash, so a name and its hash agree in every call.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { parameters[id] = value; }
    }
}
