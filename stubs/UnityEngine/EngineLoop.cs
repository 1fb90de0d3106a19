// Stand-in for Unity's player loop: the simulated frame loop (EngineLoop, the start and tests drive it),
// Time, the lifecycle messages found by reflection (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD, fixedD;
        internal static bool inFixed;
        static float scale = 1f;

        public static float time => (float)(inFixed ? fixedD : timeD);
        public static float timeSinceLevelLoad => time;
        public static float fixedTime => (float)fixedD;
        public static float deltaTime { get; internal set; }
        public static float unscaledTime => (float)unscaledD;
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup => (float)unscaledD;
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until - 1e-5f;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Other }
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal double resumeAt;
        internal int yieldFrame;
        internal List<Coroutine> waiters;
    }

    public static class EngineLoop
    {
        public static float frameTime = 1f / 30f;
        public static bool quitRequested;

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static int loading;
        static bool inFrame;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(double at, Action action, object owner, string key)> scheduled = new List<(double, Action, object, string)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Runs build(); Awake/OnEnable wait until it ends, then run for each active component in creation order.
        public static void LoadScene(Action build)
        {
            loading++;
            try { build(); }
            finally { loading--; }
            ActivatePass(components.ToArray());
        }

        public static void Frame()
        {
            inFrame = true;
            Input.BeginFrame();
            Time.frameCount++;
            Time.unscaledDeltaTime = frameTime;
            Time.unscaledD += frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.timeD += Time.deltaTime;

            Component[] all = components.ToArray();
            foreach (Component c in all)
                if (c is MonoBehaviour mb && !mb.started && mb.enabledState && !mb.destroyed && mb.createdFrame < Time.frameCount)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }

            float delta = Time.deltaTime;
            Time.inFixed = true;
            Time.deltaTime = Time.fixedDeltaTime;
            while (Time.fixedD + Time.fixedDeltaTime <= Time.timeD + 1e-6)
            {
                Time.fixedD += Time.fixedDeltaTime;
                Pass(all, "FixedUpdate");
                foreach (Component c in all)
                    if (c is Animator a && !a.destroyed && a.enabledState && a.updateMode == AnimatorUpdateMode.AnimatePhysics)
                        a.Step(Time.fixedDeltaTime);
            }
            Time.inFixed = false;
            Time.deltaTime = delta;

            Pass(all, "Update");
            RunCoroutines(false);
            RunScheduled();
            foreach (Component c in all)
                if (c is Animator a && !a.destroyed && a.enabledState && a.updateMode != AnimatorUpdateMode.AnimatePhysics)
                    a.Step(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
            Pass(all, "LateUpdate");
            RunCoroutines(true);
            Input.EndFrame();
            inFrame = false;
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            components.RemoveAll(c => c.destroyed);
            gameObjects.RemoveAll(g => g.destroyed);
        }

        public static void Run(float seconds)
        {
            double end = Time.unscaledD + seconds - 1e-4;
            while (!quitRequested && Time.unscaledD < end) Frame();
        }

        public static void Reset()
        {
            foreach (GameObject g in gameObjects) g.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            gameObjects.Clear();
            components.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            scheduled.Clear();
            loading = 0;
            inFrame = false;
            Time.timeD = Time.unscaledD = Time.fixedD = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.ResetAll();
            quitRequested = false;
            Application.systemLanguage = SystemLanguage.English;
            Application.platform = RuntimePlatform.LinuxPlayer;
            GUIUtility.systemCopyBuffer = "";
            Screen.width = 1280;
            Screen.height = 720;
        }

        // Runs action after `delay` seconds of scaled time, at the coroutine point of a frame.
        public static void Schedule(float delay, Action action) => Schedule(delay, action, null, null);

        internal static void Schedule(float delay, Action action, object owner, string key) =>
            scheduled.Add((Time.timeD + delay, action, owner, key));

        internal static void CancelScheduled(object owner, string key) =>
            scheduled.RemoveAll(s => s.owner == owner && (key == null || s.key == key));

        internal static bool IsScheduled(object owner, string key) => scheduled.Exists(s => s.owner == owner && s.key == key);

        static void RunScheduled()
        {
            foreach (var s in scheduled.ToArray())
            {
                if (s.at > Time.timeD + 1e-5 || !scheduled.Remove(s)) continue;
                try { s.action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- lifecycle ----

        internal static Component CreateComponent(GameObject g, Type type, bool activate)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            c.createdFrame = Time.frameCount;
            g.components.Add(c);
            components.Add(c);
            if (activate) ActivatePass(new[] { c });
            return c;
        }

        // Awake (once) then OnEnable, for each given component that is on an active object.
        internal static void ActivatePass(IEnumerable<Component> list)
        {
            if (loading > 0) return;
            foreach (Component c in list)
            {
                if (c.destroyed || !c.go.activeInHierarchy) continue;
                if (!c.awoken)
                {
                    c.awoken = true;
                    if (c is MonoBehaviour mb) Send(mb, "Awake");
                }
                if (!c.destroyed && c.go.activeInHierarchy && !c.enabledState && c is Behaviour b && b.enabled)
                    SetEnabledState(c, true);
            }
        }

        static void SetEnabledState(Component c, bool on)
        {
            c.enabledState = on;
            c.EngineEnabledChanged(on);
            if (c is MonoBehaviour mb) Send(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || b.destroyed) return;
            if (b.enabled) ActivatePass(new Component[] { b });
            else if (b.enabledState) SetEnabledState(b, false);
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            var list = new List<Component>();
            Collect(g, list, true, false);
            if (nowActive) { ActivatePass(list); return; }
            foreach (Component c in list)
            {
                if (c.enabledState) SetEnabledState(c, false);
                if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
            }
        }

        // The components of g and of its children; with all == false, not under inactive children.
        static void Collect(GameObject g, List<Component> list, bool root, bool all)
        {
            if (!root && !all && !g.active) return;
            list.AddRange(g.components);
            foreach (Transform t in g.transform.children.ToArray()) Collect(t.go, list, false, all);
        }

        internal static void Destroy(Object o, bool now)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (inFrame && !now) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); }
            else DestroyNow(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Transform tr) { Debug.LogError("Can't destroy Transform component of '" + tr.name + "'."); return; }
            var list = new List<Component>();
            if (o is GameObject g) Collect(g, list, true, true);
            else if (o is Component c) list.Add(c);
            foreach (Component c in list)
            {
                if (c.enabledState) SetEnabledState(c, false);
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                    if (c.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            if (o is GameObject root)
            {
                root.transform.parentT?.children.Remove(root.transform);
                root.transform.parentT = null;
                MarkDestroyed(root);
            }
            o.destroyed = true;
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Transform t in g.transform.children) MarkDestroyed(t.go);
        }

        // ---- messages ----

        // The most derived instance method of that name (public or not) taking at most maxParams arguments.
        internal static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            if (methods.TryGetValue((type, name, maxParams), out MethodInfo mi)) return mi;
            for (Type t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= maxParams && !m.IsGenericMethodDefinition) { mi = m; break; }
            methods[(type, name, maxParams)] = mi;
            return mi;
        }

        static void Send(MonoBehaviour mb, string message) => SendTo(mb, message, null, 0);

        internal static void SendTo(MonoBehaviour mb, string message, object value, int maxParams = 1)
        {
            MethodInfo mi = FindMethod(mb.GetType(), message, maxParams);
            if (mi == null) return;
            try
            {
                object[] args = mi.GetParameters().Length == 1 ? new[] { value ?? DefaultOf(mi.GetParameters()[0].ParameterType) } : null;
                if (mi.Invoke(mb, args) is IEnumerator routine && mb.go.activeInHierarchy) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        static object DefaultOf(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        // As Unity: a behaviour enabled during the pass gets the message from the next frame on.
        static void Pass(Component[] all, string message)
        {
            Component[] ready = Array.FindAll(all, c => c is MonoBehaviour mb && mb.started && mb.enabledState && !mb.destroyed);
            foreach (Component c in ready)
                if (c is MonoBehaviour mb && mb.enabledState && !mb.destroyed && FindMethod(mb.GetType(), message, 0) != null)
                    Send(mb, message);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { routine = routine, owner = owner, methodName = routine.GetType().Name };
            int lt = co.methodName.IndexOf('<'), gt = co.methodName.IndexOf('>');
            if (lt >= 0 && gt > lt) co.methodName = co.methodName.Substring(lt + 1, gt - lt - 1);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner && match(co)) { co.done = true; coroutines.Remove(co); }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (co.done) return;
                if (!more) { Finish(co); return; }
                object y = co.routine.Current;
                co.yieldFrame = Time.frameCount;
                co.wait = Coroutine.Wait.Frame;
                if (y is WaitForSeconds w) { co.wait = Coroutine.Wait.Seconds; co.resumeAt = Time.timeD + w.seconds; }
                else if (y is WaitForEndOfFrame) co.wait = Coroutine.Wait.EndOfFrame;
                else if (y is Coroutine other || (y is IEnumerator nested && (other = StartCoroutine(co.owner, nested)) != null))
                {
                    if (other.done) continue;
                    co.wait = Coroutine.Wait.Other;
                    (other.waiters ??= new List<Coroutine>()).Add(co);
                }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            if (co.waiters != null)
                foreach (Coroutine w in co.waiters) Step(w);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (endOfFrame ? co.wait == Coroutine.Wait.EndOfFrame
                    : co.yieldFrame < Time.frameCount && (co.wait == Coroutine.Wait.Frame
                        || co.wait == Coroutine.Wait.Seconds && Time.timeD >= co.resumeAt - 1e-5))
                    Step(co);
            }
        }
    }
}
