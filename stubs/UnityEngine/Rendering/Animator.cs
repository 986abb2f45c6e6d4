// Stand-in for UnityEngine.Animator (with RuntimeAnimatorController and AnimatorStateInfo): keeps its parameters and the state last played; nothing animates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal int nameHash;
        public int fullPathHash { get { return nameHash; } }
        public int shortNameHash { get { return nameHash; } }
        public float normalizedTime { get; internal set; }
        public float length { get { return 1f; } }
        public float speed { get; internal set; }
        public bool loop { get { return false; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == nameHash; }
    }

    public class Animator : Behaviour
    {
        // Parameters by name hash: bool, float, int or trigger (a bool that ResetTrigger clears).
        // Runtime only, as in Unity: a clone starts with none set.
        [NonSerialized] Dictionary<int, object> parameters = new Dictionary<int, object>();
        [NonSerialized] string stateName = "";
        [NonSerialized] float stateTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool isInitialized { get { return true; } }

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

        T Get<T>(int id) { object v; return parameters.TryGetValue(id, out v) && v is T ? (T)v : default(T); }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { parameters[id] = false; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { this.stateName = stateName ?? ""; stateTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime; }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
        public void Rebind() { parameters.Clear(); stateName = ""; stateTime = 0f; }
        public void Update(float deltaTime) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { nameHash = StringToHash(stateName), normalizedTime = stateTime, speed = speed };
        }
    }
}
