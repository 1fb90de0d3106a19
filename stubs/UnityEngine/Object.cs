// Stand-in for Unity's object model: Object (with Unity's "destroyed equals null"), GameObject,
// Component, Behaviour, MonoBehaviour, ScriptableObject, StateMachineBehaviour, and the deep copy
// behind Object.Instantiate. The lifecycle messages are sent by EngineLoop (EngineLoop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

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

        public int GetInstanceID() => instanceId;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && destroyed);
        public override int GetHashCode() => instanceId;
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, true, false, default, default);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Cloner.Clone(original, parent, true, false, default, default, instantiateInWorldSpace ? 2 : 0);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, null, false, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Cloner.Clone(original, parent, true, true, position, rotation);
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, false, default, default);

        public static void Destroy(Object obj) => EngineLoop.Destroy(obj, false);
        public static void Destroy(Object obj, float t)
        {
            if (t <= 0f) EngineLoop.Destroy(obj, false);
            else EngineLoop.Schedule(t, () => EngineLoop.Destroy(obj, true));
        }
        public static void DestroyImmediate(Object obj) => EngineLoop.Destroy(obj, true);
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in EngineLoop.components)
                if (c is T t && !c.destroyed && c.go.activeInHierarchy) return t;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Component c in EngineLoop.components)
                if (c is T t && !c.destroyed && c.go.activeInHierarchy) list.Add(t);
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] Transform trans;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            EngineLoop.gameObjects.Add(this);
            trans = (Transform)EngineLoop.CreateComponent(this, typeof(Transform), false);
            foreach (Type t in components) AddComponent(t);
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

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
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

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                T t = GetComponent<T>();
                if (t != null) return t;
            }
            foreach (Transform child in trans.children)
            {
                T t = child.go.GetComponentInChildren<T>(includeInactive);
                if (t != null) return t;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
                foreach (Component c in components)
                    if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in trans.children) child.go.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = trans; t != null; t = t.parentT)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        // Calls the named method on every MonoBehaviour of this object; no receiver is not an error here.
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) EngineLoop.SendTo(mb, methodName, value);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
        {
            SendMessage(methodName, value, options);
            foreach (Transform child in trans.children.ToArray()) child.go.BroadcastMessage(methodName, value, options);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in EngineLoop.gameObjects)
                if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
            return null;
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
        public bool CompareTag(string t) => go.tag == t;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => go.GetComponents(results);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null) => go.BroadcastMessage(methodName, value);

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
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo mi = EngineLoop.FindMethod(GetType(), methodName, 1);
            if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = mi.GetParameters().Length == 1 ? new[] { value } : null;
            return StartCoroutine((IEnumerator)mi.Invoke(this, args));
        }

        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) =>
            EngineLoop.Schedule(time, () => { if (!destroyed) EngineLoop.SendTo(this, methodName, null); }, this, methodName);
        public void CancelInvoke() => EngineLoop.CancelScheduled(this, null);
        public void CancelInvoke(string methodName) => EngineLoop.CancelScheduled(this, methodName);
        public bool IsInvoking(string methodName) => EngineLoop.IsScheduled(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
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

        // parentMode: 0 = keep local values under the parent, 2 = keep world values.
        internal static Object Clone(Object original, Transform parent, bool hasParent, bool placed, Vector3 pos, Quaternion rot, int parentMode = 0)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (src == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component, Component)>();
            EngineLoop.loading++;
            GameObject root;
            try
            {
                root = CopyObject(src, null, map, pairs);
                root.name = src.name + "(Clone)";
                foreach (var (a, b) in pairs) CopyFields(a, b, map, 0);
                Transform t = root.transform;
                if (!hasParent)
                {
                    t.localPosition = placed ? pos : src.transform.position;
                    t.localRotation = placed ? rot : src.transform.rotation;
                }
                else
                {
                    t.SetParent(parent, false);
                    if (placed) { t.position = pos; t.rotation = rot; }
                    else if (parentMode == 2) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
                }
            }
            finally { EngineLoop.loading--; }
            var created = new List<Component>();
            foreach (var (a, b) in pairs) created.Add(b);
            EngineLoop.ActivatePass(created);
            return map[original];
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.active = src.active;
            Transform s = src.transform, t = g.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            map[src] = g;
            map[s] = t;
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = EngineLoop.CreateComponent(g, c.GetType(), false);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in s.children.ToArray()) CopyObject(child.go, t, map, pairs);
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
                    if (!standIn && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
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
