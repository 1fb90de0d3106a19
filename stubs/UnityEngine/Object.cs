// Stand-in for Unity's object model: Object (with Unity's "destroyed equals null"), GameObject,
// Component, Behaviour, MonoBehaviour, StateMachineBehaviour, and the deep copy behind
// Object.Instantiate. The lifecycle messages are sent by EngineLoop (EngineLoop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal int instanceId = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        public string name
        {
            get { return this is Component c && c.go != null ? c.go.name : objName; }
            set { if (this is Component c && c.go != null) c.go.name = value; else objName = value ?? ""; }
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && destroyed);
        public override int GetHashCode() => instanceId;
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().Name + ")";

        // The game instantiates only GameObjects.
        public static Object Instantiate(Object original) => Cloner.Clone((GameObject)original, false, default, default);
        /// <summary>
        /// Unity clones any Object, components included; here the original is cast to GameObject,
        /// so passing any other kind of Object throws InvalidCastException.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Clone((GameObject)original, true, position, rotation);

        /// <summary>
        /// Only components are searched, so FindObjectsOfType&lt;GameObject&gt; gives an empty
        /// array in this stub, where Unity returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Component c in EngineLoop.components)
                if (c is T t && c.go.activeInHierarchy) list.Add(t);
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] Transform trans;
        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined in the
        /// project's tag list is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            EngineLoop.gameObjects.Add(this);
            trans = (Transform)EngineLoop.CreateComponent(this, typeof(Transform), false);
        }

        public Transform transform => trans;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (trans.parentT == null || trans.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) EngineLoop.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            return EngineLoop.CreateComponent(this, type, true);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) results.Add(t);
        }

        // Calls the named method (no arguments) on every MonoBehaviour of this object; no receiver is not an error here.
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) EngineLoop.Send(mb, methodName);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started, enabledState;
        [NonSerialized] internal int createdFrame;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public void GetComponents<T>(List<T> results) => go.GetComponents(results);

        // Called by the engine when the component starts or stops being enabled on an active object.
        internal virtual void EngineEnabledChanged(bool enabledNow) { }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                EngineLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // Object.Instantiate: copies the hierarchy and every component; fields are copied as Unity
    // serializes them, and references into the copied hierarchy are pointed at the copies.
    static class Cloner
    {
        static readonly object Skip = new object();
        static readonly Assembly StandIn = typeof(Object).Assembly;

        internal static GameObject Clone(GameObject src, bool placed, Vector3 pos, Quaternion rot)
        {
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            EngineLoop.loading++;
            GameObject root;
            try
            {
                root = CopyObject(src, null, map, pairs);
                root.name = src.name + "(Clone)";
                foreach (var (a, b) in pairs) CopyFields(a, b, map, 0);
                root.transform.localPosition = placed ? pos : src.transform.position;
                root.transform.localRotation = placed ? rot : src.transform.rotation;
            }
            finally { EngineLoop.loading--; }
            EngineLoop.ActivatePass(pairs.ConvertAll(p => p.Item2));
            return root;
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name) { tag = src.tag };
            g.active = src.active;
            Transform s = src.transform, t = g.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            map[src] = g;
            map[s] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = EngineLoop.CreateComponent(g, c.GetType(), false);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in s.children) CopyObject(child.go, t, map, pairs);
            return g;
        }

        // Also used by the Animator to give each animator its own copies of the state behaviours.
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type type = src.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                bool standIn = type.Assembly == StandIn;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !Serializable(f.FieldType)) continue;
                    // Unity also copies private fields marked SerializeField; here every
                    // non-public field of a type outside the stub assembly is skipped, with or
                    // without that attribute.
                    if (!standIn && !f.IsPublic) continue;
                    object v = CopyValue(f.GetValue(src), map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        // Types whose values Unity serializes; the stand-in's own classes count as serializable.
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType || t.Assembly == StandIn) return true;
            return t.IsSerializable && !t.FullName.StartsWith("System.");
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (depth > 7 || !Serializable(t)) return Skip;
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e = CopyValue(arr.GetValue(i), map, depth + 1);
                    if (e != Skip) copy.SetValue(e, i);
                }
                return copy;
            }
            if (v is IList src)
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in src)
                {
                    object e = CopyValue(item, map, depth + 1);
                    list.Add(e == Skip ? null : e);
                }
                return list;
            }
            object obj = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, obj, map, depth + 1);
            return obj;
        }
    }
}
