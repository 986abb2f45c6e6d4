// Stand-in for UnityEngine.SceneManagement: scenes by build index. A scene's content is the set-up that the start
// program registers for its index (RegisterScene, the one member Unity lacks); switching happens at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static Scene active = new Scene { buildIndex = -1, name = "" };
        static int pending = -1;
        static AsyncOperation pendingOperation;

        /// <summary>Registers what a scene holds: the set-up that builds its objects in code.</summary>
        public static void RegisterScene(int buildIndex, string name, Action setup)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, setup);
        }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        /// <summary>
        /// mode is ignored here: an Additive load still replaces the active scene and destroys its
        /// root objects, unlike Unity, which keeps the open scenes.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (!scenes.ContainsKey(sceneBuildIndex)) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded."); return; }
            pending = sceneBuildIndex;
            pendingOperation = null;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        internal static void Reset() { active = new Scene { buildIndex = -1, name = "" }; pending = -1; pendingOperation = null; }

        internal static void EndOfFrame()
        {
            if (pending < 0) return;
            if (pendingOperation != null)
            {
                // Progress climbs a fixed 0.1 per end of frame, so activation takes at least nine
                // frames, whereas Unity reports actual loading progress.
                pendingOperation.progress = Mathf.Min(0.9f, pendingOperation.progress + 0.1f);
                if (pendingOperation.progress < 0.9f || !pendingOperation.allowSceneActivation) return;
            }
            int index = pending;
            var operation = pendingOperation;
            pending = -1;
            pendingOperation = null;
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) Engine.DestroyNow(go);
            active = new Scene { buildIndex = index, name = scenes[index].Key };
            Engine.Build(scenes[index].Value);
            if (operation != null) { operation.progress = 1f; operation.isDone = true; }
        }
    }
}
