// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour). Unity is not here: this keeps objects, components and the lifecycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) as Unity sends them, and the
// host (see Host) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = string.Empty;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Compares references only, so a destroyed object does not equal null here. Unity's Equals
        /// treats a destroyed object as null, as == does.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        /// <summary>
        /// Clones the whole hierarchy: serialized fields are copied and references that point
        /// inside the original are pointed at the matching clone.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = source.CloneTree(map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    Serializer.CopyFields(pair.Key, pair.Value, map);
                }
            }
            clone.transform.SetParent(parent, false);
            clone.Refresh();
            return (T)map[original];
        }

        /// <summary>Destroys at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Host.s_DestroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.m_Destroyed = true;
        }

        /// <summary>
        /// Does nothing here. In Unity the object is moved so that it survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType<T>(false); }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            var all = FindObjectsOfType<T>(includeInactive);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            foreach (var root in Host.s_Roots.ToArray())
            {
                found.AddRange(root.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null && gameObject.m_Live)
                {
                    if (value) mb.Activate(); else mb.SendDisable();
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_OnEnabled, m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>
        /// Finds a message method by name whatever its access, the most derived one first.
        /// </summary>
        internal static MethodInfo FindMessage(Type type, string message)
        {
            Dictionary<string, MethodInfo> methods;
            if (!s_Messages.TryGetValue(type, out methods)) s_Messages[type] = methods = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (methods.TryGetValue(message, out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            methods[message] = found;
            return found;
        }

        internal bool HasMessage(string message) { return FindMessage(GetType(), message) != null; }

        internal void Send(string message)
        {
            var method = FindMessage(GetType(), message);
            if (method == null) return;
            try
            {
                // The return value is dropped, so a Start declared as IEnumerator does not run as
                // a coroutine as it does in Unity. Only parameterless message methods are found.
                method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal void Activate()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Send("Awake");
            }
            if (enabled && !m_OnEnabled && gameObject.m_Live && !m_Destroyed)
            {
                m_OnEnabled = true;
                Send("OnEnable");
            }
        }

        internal void SendDisable()
        {
            if (!m_OnEnabled) return;
            m_OnEnabled = false;
            Send("OnDisable");
        }

        internal void Deactivate()
        {
            SendDisable();
            StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.m_Live || m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            m_Coroutines.Add(coroutine);
            Host.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in m_Coroutines) c.Done = true;
            m_Coroutines.Clear();
        }
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> m_Components = new List<Component>();
        bool m_ActiveSelf = true;
        internal bool m_Asset;
        internal bool m_Live;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform here. In Unity an object created in code has a
            // plain Transform.
            transform = new RectTransform();
            transform.m_GameObject = this;
            m_Components.Add(transform);
            if (!inScene) return;
            Host.s_Roots.Add(this);
            m_Live = !Host.Loading;
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed) return false;
                var parent = transform.parent;
                return parent != null ? parent.gameObject.activeInHierarchy : !m_Asset && Host.s_Roots.Contains(this);
            }
        }

        public void SetActive(bool value)
        {
            m_ActiveSelf = value;
            Refresh();
        }

        /// <summary>
        /// Sends Awake/OnEnable or OnDisable where the object's live state changed, then does the
        /// same below it.
        /// </summary>
        internal void Refresh()
        {
            bool live = !Host.Loading && activeInHierarchy;
            if (live == m_Live) return;
            m_Live = live;
            foreach (var c in m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (!m_Live) mb.Deactivate();
                else if (mb.enabled || !mb.m_Awoken) mb.Activate();
            }
            foreach (var child in transform.m_Children.ToArray())
            {
                child.gameObject.Refresh();
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the attribute's first type is added. Unity also adds its second and third.
                if (require.m_Type0 != null && GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
            }
            var component = CreateComponent(type);
            if (m_Live && component is MonoBehaviour mb) mb.Activate();
            return component;
        }

        internal Component CreateComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            return component;
        }

        internal void RemoveComponent(Component component)
        {
            var mb = component as MonoBehaviour;
            if (mb != null)
            {
                if (m_Live) mb.Deactivate();
                if (mb.m_Awoken) mb.Send("OnDestroy");
            }
            component.m_Destroyed = true;
            m_Components.Remove(component);
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) list.Add(t);
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (m_Destroyed || (!includeInactive && !m_ActiveSelf)) return;
            list.AddRange(GetComponents<T>());
            foreach (var child in transform.m_Children)
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name)
        {
            foreach (var root in Host.s_Roots.ToArray())
            {
                var found = root.FindLive(name);
                if (found != null) return found;
            }
            return null;
        }

        GameObject FindLive(string name)
        {
            if (!activeInHierarchy) return null;
            // Matches the whole name only. Unity also accepts a slash-separated path through the
            // hierarchy.
            if (this.name == name) return this;
            foreach (var child in transform.m_Children)
            {
                var found = child.gameObject.FindLive(name);
                if (found != null) return found;
            }
            return null;
        }

        internal IEnumerable<Component> Components { get { return m_Components; } }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name, false);
            clone.m_ActiveSelf = m_ActiveSelf;
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.CopyFrom(transform);
            foreach (var c in m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                map[c] = clone.CreateComponent(c.GetType());
            }
            foreach (var child in transform.m_Children)
            {
                var childClone = child.gameObject.CloneTree(map);
                childClone.transform.m_Parent = clone.transform;
                clone.transform.m_Children.Add(childClone.transform);
            }
            return clone;
        }

        internal void DestroyNow()
        {
            if (m_Destroyed) return;
            MarkDestroyed();
            transform.Detach();
        }

        void MarkDestroyed()
        {
            m_Destroyed = true;
            foreach (var c in m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (m_Live) mb.Deactivate();
                    if (mb.m_Awoken) mb.Send("OnDestroy");
                }
                c.m_Destroyed = true;
            }
            m_Live = false;
            foreach (var child in transform.m_Children.ToArray())
            {
                child.gameObject.MarkDestroyed();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// A running coroutine: it steps once a frame, or waits out a WaitForSeconds.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        readonly IEnumerator m_Routine;
        double m_WakeTime;
        int m_WakeFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            m_Routine = routine;
        }

        internal void Tick()
        {
            if (Time.frameCount < m_WakeFrame || Time.s_Time < m_WakeTime) return;
            Step();
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Done = true;
                return;
            }
            if (Done) return;
            if (!more)
            {
                Done = true;
                return;
            }
            m_WakeTime = 0;
            m_WakeFrame = Time.frameCount + 1;
            // Any other yielded value waits one frame. So yielding a Coroutine does not wait for
            // it to finish, as it does in Unity.
            if (m_Routine.Current is WaitForSeconds wait) m_WakeTime = Time.s_Time + wait.m_Seconds;
        }
    }

    /// <summary>
    /// The host-facing side of the engine: the player builds the scene while Loading, ends the
    /// load, and runs the frames.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_DestroyQueue = new List<Object>();

        /// <summary>While true, objects are built without lifecycle messages.</summary>
        public static bool Loading { get; private set; }

        public static bool QuitRequested { get; set; }

        public static IEnumerable<GameObject> Roots { get { return s_Roots.ToArray(); } }

        public static void BeginLoad() { Loading = true; }

        /// <summary>Wakes the scene's active objects, then raises sceneLoaded.</summary>
        public static void EndLoad(string sceneName)
        {
            Loading = false;
            foreach (var root in s_Roots.ToArray()) root.Refresh();
            SceneManagement.SceneManager.RaiseSceneLoaded(sceneName);
        }

        /// <summary>Turns an object built in code into a prefab asset: it is no longer in the scene.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            s_Roots.Remove(go);
            go.m_Asset = true;
            go.Refresh();
            return go;
        }

        /// <summary>Advances one frame by the given time.</summary>
        public static void RunFrame(float deltaTime)
        {
            // deltaTime equals unscaledDeltaTime, which in Unity holds only at a time scale of 1.
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            Time.s_Time += deltaTime;
            Time.frameCount++;
            var behaviours = new List<MonoBehaviour>();
            foreach (var root in s_Roots.ToArray())
            {
                foreach (var mb in root.GetComponentsInChildren<MonoBehaviour>()) if (mb.gameObject.m_Live && mb.enabled) behaviours.Add(mb);
            }
            foreach (var mb in behaviours)
            {
                if (!mb.m_Started && Live(mb))
                {
                    mb.m_Started = true;
                    mb.Send("Start");
                }
            }
            foreach (var mb in behaviours) if (Live(mb) && mb.HasMessage("Update")) mb.Send("Update");
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.Done) continue;
                if (c.Owner.m_Destroyed || !c.Owner.gameObject.m_Live) { c.Done = true; continue; }
                c.Tick();
            }
            s_Coroutines.RemoveAll(c => c.Done);
            foreach (var mb in behaviours) if (Live(mb) && mb.HasMessage("LateUpdate")) mb.Send("LateUpdate");
            FlushDestroyed();
        }

        static bool Live(MonoBehaviour mb) { return !mb.m_Destroyed && mb.enabled && mb.gameObject.m_Live; }

        internal static void FlushDestroyed()
        {
            var queue = s_DestroyQueue.ToArray();
            s_DestroyQueue.Clear();
            foreach (var obj in queue) Object.DestroyImmediate(obj);
        }

        public static event Action Resetting = () => { };

        /// <summary>Destroys every scene object at once and starts the clock again (for tests).</summary>
        public static void Reset()
        {
            foreach (var root in s_Roots.ToArray()) root.DestroyNow();
            s_Roots.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            QuitRequested = false;
            Loading = false;
            Time.s_Time = 0;
            Time.frameCount = 0;
            Resetting();
        }
    }

    public static class Time
    {
        internal static double s_Time;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Always 0.02 here, which is Unity's default fixed timestep. It does not follow the
        /// project's setting.
        /// </summary>
        public static float fixedUnscaledDeltaTime { get { return 0.02f; } }
        public static int frameCount { get; internal set; }
    }

    /// <summary>Copies serialized fields from one component to its clone.</summary>
    static class Serializer
    {
        static bool IsSerialized(FieldInfo f)
        {
            // Private fields of game types marked SerializeField are not copied, unlike in Unity.
            // A copied list, array or plain class object is shared between original and clone,
            // whereas Unity gives the clone its own copy.
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.IsPublic) return true;
            // The engine's own components keep their state in private fields.
            return f.DeclaringType.Namespace != null && f.DeclaringType.Namespace.StartsWith("UnityEngine");
        }

        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            return value is Object o && map.TryGetValue(o, out mapped) ? mapped : value;
        }
    }
}
