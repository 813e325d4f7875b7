/*
 * Stand-in for the engine's object model: objects, game objects with their components, the
 * transform hierarchy and the messages (Awake, OnEnable, Start, OnDisable, OnDestroy and the rest)
 * that the engine calls by name on scripts. Instantiate copies as the engine's serializer does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        public virtual string name { get => m_Name; set => m_Name = value; }
        internal bool destroyed;

        public static implicit operator bool(Object obj) => !IsNull(obj);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;

        /// <summary>
        /// Here a GameObject prints only its name, whereas Unity's ToString adds the object's type
        /// in brackets after the name.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.destroys.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object => Serializer.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Serializer.Instantiate(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Serializer.Instantiate(original, null, Tuple.Create(position, rotation));

        /// <summary>A component of type T on an active object, in scene order.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Transform t in Engine.Scene())
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components)
                        if (c is T found && !c.destroyed) return found;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        /// <summary>
        /// Any string can be stored as a tag here, whereas Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null, true) { }
        internal GameObject(string name, Transform parent, bool active)
        {
            this.name = name;
            m_Active = active;
            components.Add(new Transform { gameObject = this, parentT = parent });
            if (parent == null) Engine.roots.Add(this);
            else parent.children.Add(transform);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool before = activeInHierarchy;
            m_Active = value;
            Lifecycle.Changed(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Serializer.FillEmpty(c, 0);
            components.Add(c);
            if (activeInHierarchy) Lifecycle.Activate(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws for a tag
        /// missing from the project's tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (Transform t in Engine.Scene())
                if (t.gameObject.tag == tag && t.gameObject.activeInHierarchy) return t.gameObject;
            return null;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) received |= Messages.Call(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public override string ToString() => name + " (" + GetType().Name + ")";
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (!gameObject.activeInHierarchy) return;
                if (value) Lifecycle.Activate(this); else Lifecycle.Deactivate(this);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started;

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending(this, methodName, Time.time + time));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            co.Step();
            return co;
        }

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(co => co.owner == this);
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetAsLastSibling()
        {
            // A root transform keeps its place in this stub, whereas Unity moves a root object to
            // the end of the scene's root order.
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 v = localRotation * Vector3.Scale(localScale, point) + localPosition;
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 v = (parentT == null ? point : parentT.InverseTransformPoint(point)) - localPosition;
            v = Quaternion.Inverse(localRotation) * v;
            return new Vector3(Divide(v.x, localScale.x), Divide(v.y, localScale.y), Divide(v.z, localScale.z));
        }
        static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        public void Translate(Vector3 translation) => localPosition += localRotation * translation;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentT) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool before = gameObject.activeInHierarchy;
            if (parentT == null) Engine.roots.Remove(gameObject); else parentT.children.Remove(this);
            parentT = newParent;
            if (parentT == null) Engine.roots.Add(gameObject); else parentT.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 p = parentT == null ? Vector3.one : parentT.lossyScale;
                localScale = new Vector3(Divide(scale.x, p.x), Divide(scale.y, p.y), Divide(scale.z, p.z));
            }
            Lifecycle.Changed(gameObject, before);
        }

        /// <summary>This transform and all below it, depth first, in child order.</summary>
        internal IEnumerable<Transform> Walk()
        {
            yield return this;
            foreach (Transform child in children.ToArray())
                foreach (Transform t in child.Walk())
                    yield return t;
        }
    }

    /// <summary>Calls the engine's messages by name, most derived method first, logging what they throw.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo Find(Type type, string name, bool withArgument)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo[] found))
            {
                found = new MethodInfo[2];
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int n = m.GetParameters().Length;
                        if (m.Name == name && n < 2 && found[n] == null && !m.IsGenericMethodDefinition) found[n] = m;
                    }
                cache[(type, name)] = found;
            }
            return withArgument && found[1] != null ? found[1] : found[0];
        }

        /// <summary>Calls the method if the script has it; true when it has.</summary>
        internal static bool Call(MonoBehaviour b, string name, object argument = null)
        {
            MethodInfo m = Find(b.GetType(), name, argument != null);
            if (m == null) return false;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }

    /// <summary>Awake, OnEnable, OnDisable and OnDestroy as objects are activated, deactivated and destroyed.</summary>
    internal static class Lifecycle
    {
        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Call(b, "Awake");
            }
            if (b.m_Enabled && !b.onEnableCalled && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Messages.Call(b, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (!(c is MonoBehaviour b) || !b.onEnableCalled) return;
            b.onEnableCalled = false;
            Messages.Call(b, "OnDisable");
        }

        /// <summary>Sends the messages of an activity change below the object, if its activeInHierarchy changed.</summary>
        internal static void Changed(GameObject go, bool before)
        {
            bool now = go.activeInHierarchy;
            if (before == now) return;
            foreach (Transform t in go.transform.Walk().ToArray())
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (now && t.gameObject.activeInHierarchy) Activate(c);
                    else if (!now)
                    {
                        Deactivate(c);
                        Engine.coroutines.RemoveAll(co => co.owner == c);
                    }
                }
        }

        /// <summary>OnDisable, then OnDestroy where Awake ran, then the object is gone from the scene.</summary>
        internal static void Destroy(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            IEnumerable<Component> targets = go != null
                ? go.transform.Walk().SelectMany(t => t.gameObject.components).ToArray()
                : new[] { (Component)obj };
            foreach (Component c in targets) Deactivate(c);
            foreach (Component c in targets)
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Messages.Call(b, "OnDestroy");
            foreach (Component c in targets) c.destroyed = true;
            if (go == null)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
                return;
            }
            foreach (Transform t in go.transform.Walk()) t.gameObject.destroyed = true;
            if (go.transform.parent == null) Engine.roots.Remove(go);
            else go.transform.parent.children.Remove(go.transform);
        }
    }
}
