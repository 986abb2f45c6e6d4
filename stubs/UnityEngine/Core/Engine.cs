// Stand-in for Unity's player loop: the life cycle of MonoBehaviours, coroutines, Invoke, Destroy and the frame
// and fixed-step order. Step() runs one frame; the start program (play/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame here lasts exactly this much unscaled time, so a run always repeats the same
        /// way; in Unity the frame length follows the real frame rate.
        /// </summary>
        public const double FrameTime = 0.02;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int loading;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static double fixedAccumulator;

        class Invocation { public MonoBehaviour owner; public string method; public double at, rate; }

        /// <summary>Destroys every object, kept ones too, and resets time: a new run of the player.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
            fixedAccumulator = 0;
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Reload();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
        }

        /// <summary>Runs the given code as a scene's set-up: objects are built first, then woken together.</summary>
        public static void Build(Action setup)
        {
            var before = new HashSet<GameObject>(objects);
            loading++;
            try { setup(); }
            finally { loading--; }
            foreach (var go in objects.ToArray())
                if (!before.Contains(go) && go.transform.parent == null) Awaken(go);
        }

        /// <summary>Runs frames until the given game seconds (scaled time) have passed, or until the frame limit.</summary>
        public static void RunFor(float seconds)
        {
            double end = Time.timeAsDouble + seconds;
            for (int i = 0; i < 1000000 && Time.timeAsDouble < end - 1e-5 && !Application.quitting; i++)
            {
                Step();
                if (Time.timeScale <= 0f && Time.unscaledTimeAsDouble > end + 600) break;
            }
        }

        public static void Step()
        {
            Time.BeginFrame(FrameTime);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                // Only deltaTime switches to the fixed step here, so Time.time inside FixedUpdate
                // still gives the frame's time, whereas Unity returns fixedTime there.
                Time.BeginFixed();
                ForEachLive("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                ResumeCoroutines(Phase.Fixed);
                Time.EndFixed();
            }
            ForEachLive("Update");
            ResumeCoroutines(Phase.Update);
            RunInvokes();
            ForEachLive("LateUpdate");
            ResumeCoroutines(Phase.EndOfFrame);
            foreach (var d in doomed.ToArray())
                if (d.Value <= Time.timeAsDouble) { doomed.Remove(d); DestroyNow(d.Key); }
            SceneManagement.SceneManager.EndOfFrame();
        }

        // ---- life cycle ----

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject go) { return go.components.OfType<MonoBehaviour>().ToArray(); }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            // Behaviours are visited in object and component creation order, since
            // DefaultExecutionOrder is never read here; Unity sorts scripts by that order before
            // this creation order applies.
            return objects.ToArray().Where(go => !go.destroyed && go.activeInHierarchy).SelectMany(Behaviours).Where(b => b.live).ToArray();
        }

        static void RunStarts()
        {
            foreach (var b in LiveBehaviours())
            {
                if (b.started || !b.live || b.destroyed) continue;
                b.started = true;
                var m = FindMethod(b.GetType(), "Start");
                if (m == null) continue;
                if (m.ReturnType == typeof(IEnumerator)) StartCoroutine(b, (IEnumerator)Invoke(b, m, null));
                else Invoke(b, m, null);
            }
        }

        static void ForEachLive(string message)
        {
            foreach (var b in LiveBehaviours())
                if (b.live && b.started && !b.destroyed) Call(b, message, null);
        }

        /// <summary>Wakes a newly active object and its active children: Awake, then OnEnable where enabled.</summary>
        internal static void Awaken(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var b in Behaviours(go)) Awaken(b);
            foreach (var child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            Refresh(b);
        }

        internal static void Refresh(MonoBehaviour b)
        {
            if (!b.awoken) return;
            bool shouldLive = b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
            if (shouldLive == b.live) return;
            b.live = shouldLive;
            Call(b, shouldLive ? "OnEnable" : "OnDisable", null);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (loading > 0 || wasActive == go.activeInHierarchy) return;
            if (go.activeInHierarchy) Awaken(go);
            else Deactivate(go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var b in Behaviours(go)) { Refresh(b); StopCoroutines(b, c => true); }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, double at)
        {
            if (!doomed.Any(d => ReferenceEquals(d.Key, obj) && d.Value <= at)) doomed.Add(new KeyValuePair<Object, double>(obj, at));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // Destroying a Transform here destroys its whole GameObject; Unity refuses to destroy
            // a Transform component and only logs an error.
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var comp in go.components.ToArray()) DestroyComponent(comp);
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.live) { b.live = false; Call(b, "OnDisable", null); }
                StopCoroutines(b, x => true);
                invokes.RemoveAll(i => i.owner == b);
                if (b.awoken) Call(b, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[key] = found;
        }

        /// <summary>Calls a message (Awake, OnTriggerEnter, ...) if the object has it; false if it has none.</summary>
        public static bool Call(Object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            var result = Invoke(target, m, ps.Length == 0 ? null : new[] { arg });
            if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            return true;
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // ---- coroutines ----

        internal enum Phase { Update, Fixed, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { co.done = true; coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            var y = co.routine.Current;
            co.wait = y;
            if (y is WaitForSeconds s) co.until = Time.timeAsDouble + s.seconds;
            else if (y is WaitForSecondsRealtime r) co.until = Time.realtimeSinceStartupAsDouble + r.waitTime;
            else if (y is IEnumerator nested && !(y is CustomYieldInstruction)) co.wait = StartCoroutine(co.owner, nested);
        }

        static void ResumeCoroutines(Phase phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) continue;
                var w = co.wait;
                bool ready;
                if (w is WaitForFixedUpdate) ready = phase == Phase.Fixed;
                else if (w is WaitForEndOfFrame) ready = phase == Phase.EndOfFrame;
                else if (phase != Phase.Update) ready = false;
                else if (w is WaitForSeconds) ready = Time.timeAsDouble >= co.until - 1e-5;
                else if (w is WaitForSecondsRealtime) ready = Time.realtimeSinceStartupAsDouble >= co.until - 1e-5;
                else if (w is Coroutine c) ready = c.done;
                else if (w is AsyncOperation op) ready = op.isDone;
                else if (w is CustomYieldInstruction cy) ready = !cy.keepWaiting;
                else ready = true;
                if (ready) Advance(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.timeAsDouble + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.OrderBy(x => x.at).ToArray())
            {
                if (!invokes.Contains(i) || i.at > Time.timeAsDouble + 1e-5) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                if (!i.owner.destroyed && !Call(i.owner, i.method, null))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        double until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartupAsDouble + waitTime;
                if (Time.realtimeSinceStartupAsDouble < until) return true;
                until = -1;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        public static float time { get { return (float)timeAsDouble; } }
        public static double timeAsDouble { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get { return (float)unscaledTimeAsDouble; } }
        public static double unscaledTimeAsDouble { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static double realtimeSinceStartupAsDouble { get; private set; }
        static float frameDelta;

        internal static void Reset()
        {
            timeAsDouble = unscaledTimeAsDouble = realtimeSinceStartupAsDouble = 0;
            deltaTime = 0f;
            fixedDeltaTime = 0.02f; timeScale = 1f;
        }
        internal static void BeginFrame(double dt)
        {
            unscaledTimeAsDouble += dt;
            // Real time here is simulated and only grows by the frame step, so
            // WaitForSecondsRealtime counts frames; in Unity it reads wall-clock time.
            realtimeSinceStartupAsDouble += dt;
            frameDelta = deltaTime = (float)(dt * timeScale);
            timeAsDouble += dt * timeScale;
        }
        internal static void BeginFixed() { deltaTime = fixedDeltaTime; }
        internal static void EndFixed() { deltaTime = frameDelta; }
    }
}
