// Stand-in for Unity's Animator (Mecanim), one layer, no clips: controllers are built in code
// (AnimatorController.AddState/AddParameter/AddTransition), since the stand-in has no .controller assets.
// States have a name, a length and a loop flag, StateMachineBehaviours (one copy per Animator) and
// events that call a method by name on the animator's GameObject; transitions are taken at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum AnimatorConditionMode { If = 1, IfNot = 2, Equals = 6 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1 }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public float threshold;
        public string parameter;
    }

    public class AnimatorStateTransition
    {
        public AnimatorState destinationState;
        public readonly List<AnimatorCondition> conditions = new List<AnimatorCondition>();

        public void AddCondition(AnimatorConditionMode mode, float threshold, string parameter) =>
            conditions.Add(new AnimatorCondition { mode = mode, threshold = threshold, parameter = parameter });
    }

    public class AnimatorState
    {
        public string name;
        public float length;     // seconds; 0 ends at once
        public bool loop;
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public readonly List<(float time, string methodName)> events = new List<(float, string)>();
        public readonly List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();

        public T AddBehaviour<T>() where T : StateMachineBehaviour
        {
            T b = (T)Activator.CreateInstance(typeof(T), true);
            behaviours.Add(b);
            return b;
        }

        public void AddEvent(float time, string methodName) => events.Add((time, methodName));
    }

    public class AnimatorController : RuntimeAnimatorController
    {
        public readonly List<AnimatorState> states = new List<AnimatorState>();
        public readonly Dictionary<string, AnimatorControllerParameterType> parameters = new Dictionary<string, AnimatorControllerParameterType>();
        public readonly List<AnimatorStateTransition> anyStateTransitions = new List<AnimatorStateTransition>();

        // The first state added is the default state.
        public AnimatorState AddState(string name, float length = 0f, bool loop = false)
        {
            var s = new AnimatorState { name = name, length = length, loop = loop };
            states.Add(s);
            return s;
        }

        public void AddParameter(string name, AnimatorControllerParameterType type) => parameters[name] = type;

        // from == null: a transition from any state.
        public AnimatorStateTransition AddTransition(AnimatorState from, AnimatorState to)
        {
            var t = new AnimatorStateTransition { destinationState = to };
            (from == null ? anyStateTransitions : from.transitions).Add(t);
            return t;
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorState state;
        internal float elapsed;

        public bool IsName(string name) => state != null && state.name == name;
        public float normalizedTime => state == null ? 0f : state.length > 0f ? elapsed / state.length : elapsed > 0f ? 1f : 0f;
        public int shortNameHash => state == null ? 0 : Animator.StringToHash(state.name);
    }

    public class Animator : Behaviour
    {
        class Param { public AnimatorControllerParameterType type; public float f; public int i; public bool b; }

        RuntimeAnimatorController controller;
        public AnimatorUpdateMode updateMode;

        [NonSerialized] AnimatorController ctrl;
        [NonSerialized] Dictionary<string, Param> parameters;
        [NonSerialized] Dictionary<AnimatorState, StateMachineBehaviour[]> behaviours;
        [NonSerialized] AnimatorState current, pendingPlay;
        [NonSerialized] float elapsed, pendingTime;
        [NonSerialized] bool entered, eventsFromEntry;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; ctrl = null; parameters = null; }
        }

        bool Init()
        {
            if (parameters != null) return ctrl != null;
            ctrl = controller as AnimatorController;
            parameters = new Dictionary<string, Param>();
            behaviours = new Dictionary<AnimatorState, StateMachineBehaviour[]>();
            if (ctrl == null) return false;
            foreach (var p in ctrl.parameters)
                parameters[p.Key] = new Param { type = p.Value };
            foreach (AnimatorState s in ctrl.states)
            {
                var list = new StateMachineBehaviour[s.behaviours.Count];
                for (int k = 0; k < list.Length; k++)
                {
                    list[k] = (StateMachineBehaviour)Activator.CreateInstance(s.behaviours[k].GetType(), true);
                    Cloner.CopyFields(s.behaviours[k], list[k], new Dictionary<Object, Object>(), 0);
                }
                behaviours[s] = list;
            }
            current = ctrl.states.Count > 0 ? ctrl.states[0] : null;
            elapsed = 0f;
            entered = false;
            pendingPlay = null;
            return true;
        }

        Param Get(string name) => Init() && parameters.TryGetValue(name, out Param p) ? p : null;

        /// <summary>
        /// A name that is not a parameter is ignored without any message, where Unity logs a
        /// warning that the parameter does not exist. The parameter's type is not checked either,
        /// so SetInteger on a Float parameter writes i, which Ready never reads for that type.
        /// </summary>
        public void SetBool(string name, bool value) { Param p = Get(name); if (p != null) p.b = value; }
        public bool GetBool(string name) => Get(name)?.b ?? false;
        public void SetInteger(string name, int value) { Param p = Get(name); if (p != null) p.i = value; }
        public void SetFloat(string name, float value) { Param p = Get(name); if (p != null) p.f = value; }
        public float GetFloat(string name) => Get(name)?.f ?? 0f;
        public void SetTrigger(string name) { Param p = Get(name); if (p != null) p.b = true; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Init();
            return Info;
        }

        // Takes effect at the animator's next update, as in Unity.
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (!Init()) return;
            // An unknown hash leaves nothing pending and logs nothing, where Unity warns that the
            // state could not be found.
            pendingPlay = ctrl.states.Find(x => StringToHash(x.name) == stateNameHash);
            pendingTime = normalizedTime;
        }

        // Back to the default state with the default parameters.
        public void Rebind() { parameters = null; Init(); }

        internal override void EngineEnabledChanged(bool enabledNow)
        {
            // Re-enabled: starts again from the default state; the parameters are kept.
            if (!enabledNow && ctrl != null && entered)
            {
                current = ctrl.states.Count > 0 ? ctrl.states[0] : null;
                elapsed = 0f;
                entered = false;
                pendingPlay = null;
            }
        }

        AnimatorStateInfo Info => new AnimatorStateInfo { state = current, elapsed = elapsed };

        void Call(int which)
        {
            if (current == null) return;
            AnimatorStateInfo info = Info;
            foreach (StateMachineBehaviour b in behaviours[current])
            {
                try
                {
                    if (which == 0) b.OnStateEnter(this, info, 0);
                    else if (which == 1) b.OnStateUpdate(this, info, 0);
                    else b.OnStateExit(this, info, 0);
                }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        void Switch(AnimatorState to, float time)
        {
            if (entered) Call(2);
            current = to;
            elapsed = time;
            entered = true;
            eventsFromEntry = true;
            Call(0);
        }

        internal void Step(float deltaTime)
        {
            if (!Init() || current == null) return;
            if (pendingPlay != null)
            {
                AnimatorState to = pendingPlay;
                pendingPlay = null;
                Switch(to, pendingTime * to.length);
            }
            else if (!entered) Switch(current, 0f);
            if (!enabledState) return;

            float before = eventsFromEntry ? elapsed - 1e-6f : elapsed;
            eventsFromEntry = false;
            elapsed += deltaTime;
            FireEvents(before, elapsed);
            if (!enabledState) return;

            AnimatorStateTransition taken = null;
            foreach (AnimatorStateTransition t in ctrl.anyStateTransitions)
                if (t.destinationState != current && Ready(t)) { taken = t; break; }
            if (taken == null)
                foreach (AnimatorStateTransition t in current.transitions)
                    if (Ready(t)) { taken = t; break; }
            if (taken != null)
            {
                foreach (AnimatorCondition c in taken.conditions)
                    if (parameters.TryGetValue(c.parameter, out Param p) && p.type == AnimatorControllerParameterType.Trigger) p.b = false;
                Switch(taken.destinationState, 0f);
                if (!enabledState) return;
            }
            Call(1);
        }

        // Events whose time lies in (from, to]; a looping state repeats them every length.
        void FireEvents(float from, float to)
        {
            if (current.events.Count == 0 || to <= from) return;
            AnimatorState state = current;
            float len = state.length;
            foreach (var (time, method) in state.events.ToArray())
            {
                int crossings = 0;
                if (state.loop && len > 0f)
                {
                    for (double k = Math.Max(0, Math.Floor((from - time) / len)); time + k * len <= to; k++)
                        if (time + k * len > from) crossings++;
                }
                else if (time > from && time <= to) crossings = 1;
                for (int n = 0; n < crossings && current == state; n++) gameObject.SendMessage(method);
            }
        }

        // A transition needs conditions, and takes them all.
        bool Ready(AnimatorStateTransition t)
        {
            // A transition with no conditions never fires here. In Unity, a transition that has an
            // exit time fires when that time passes, and this stub has no exit time, so a state
            // never leaves on its own when its length runs out.
            if (t.conditions.Count == 0) return false;
            foreach (AnimatorCondition c in t.conditions)
            {
                if (!parameters.TryGetValue(c.parameter, out Param p)) return false;
                float v = p.type == AnimatorControllerParameterType.Float ? p.f : p.i;
                bool ok = c.mode switch
                {
                    AnimatorConditionMode.If => p.b,
                    AnimatorConditionMode.IfNot => !p.b,
                    _ => v == c.threshold,
                };
                if (!ok) return false;
            }
            return true;
        }
    }
}
