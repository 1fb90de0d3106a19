// Stand-in for Unity's player loop: the simulated frame loop (EngineLoop, the start and tests drive it),
// Time, the lifecycle messages found by reflection (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable), coroutines and their yield instructions.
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
        public static float deltaTime { get; internal set; }
        public static float unscaledTime => (float)unscaledD;
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class Coroutine
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Other }
        internal IEnumerator routine;
        internal MonoBehaviour owner;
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
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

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
            Input.BeginFrame();
            Time.frameCount++;
            // Every frame lasts exactly frameTime seconds before timeScale applies. Unity instead
            // measures the real time that passed since the previous frame.
            Time.unscaledDeltaTime = frameTime;
            Time.unscaledD += frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.timeD += Time.deltaTime;

            Component[] all = components.ToArray();
            foreach (Component c in all)
                if (c is MonoBehaviour mb && !mb.started && mb.enabledState && mb.createdFrame < Time.frameCount)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }

            float delta = Time.deltaTime;
            Time.inFixed = true;
            Time.deltaTime = Time.fixedDeltaTime;
            // This loop runs every fixed step that is due, with no upper limit. In Unity,
            // Time.maximumDeltaTime caps how far one frame's fixed steps may catch up.
            while (Time.fixedD + Time.fixedDeltaTime <= Time.timeD + 1e-6)
            {
                Time.fixedD += Time.fixedDeltaTime;
                Pass(all, "FixedUpdate");
                foreach (Component c in all)
                    if (c is Animator a && a.enabledState && a.updateMode == AnimatorUpdateMode.AnimatePhysics)
                        a.Step(Time.fixedDeltaTime);
            }
            Time.inFixed = false;
            Time.deltaTime = delta;

            Pass(all, "Update");
            RunCoroutines(false);
            foreach (Component c in all)
                if (c is Animator a && a.enabledState && a.updateMode == AnimatorUpdateMode.Normal)
                    a.Step(Time.deltaTime);
            Pass(all, "LateUpdate");
            RunCoroutines(true);
            Input.EndFrame();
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
            loading = 0;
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
                if (!c.go.activeInHierarchy) continue;
                if (!c.awoken)
                {
                    c.awoken = true;
                    if (c is MonoBehaviour mb) Send(mb, "Awake");
                }
                if (c.go.activeInHierarchy && !c.enabledState && c is Behaviour b && b.enabled)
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
            Collect(g, list, true);
            if (nowActive) { ActivatePass(list); return; }
            foreach (Component c in list)
            {
                if (c.enabledState) SetEnabledState(c, false);
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
        }

        // The components of g and of its children, not under inactive children.
        static void Collect(GameObject g, List<Component> list, bool root)
        {
            if (!root && !g.active) return;
            list.AddRange(g.components);
            foreach (Transform t in g.transform.children.ToArray()) Collect(t.go, list, false);
        }

        // ---- messages ----

        // Calls the most derived parameterless instance method of that name (public or not), if any.
        internal static void Send(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo mi))
            {
                for (Type t = type; mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    mi = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = mi;
            }
            if (mi == null) return;
            try { mi.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        // As Unity: a behaviour enabled during the pass gets the message from the next frame on.
        static void Pass(Component[] all, string message)
        {
            // Behaviours get each message in the order their components were created. Unity
            // instead follows its script execution order, which has no effect in this stub.
            Component[] ready = Array.FindAll(all, c => c is MonoBehaviour mb && mb.started && mb.enabledState);
            foreach (Component c in ready)
                if (c.enabledState) Send((MonoBehaviour)c, message);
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
            var co = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner) { co.done = true; coroutines.Remove(co); }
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
                else if (y is Coroutine other)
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
