// Stand-in for the Unity engine (UnityEngine): game objects, components, the transform hierarchy and
// the player loop that runs the scripts' messages and coroutines. A host program builds the scene with
// Engine.Load and runs it one frame at a time with Engine.Frame. Only what src/ and example/ use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.XR;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Copies a game object's whole hierarchy under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only GameObject originals work here, since a component passed in becomes null before
            // the copy. Unity clones the component's object and returns the copied component.
            return (T)(Object)Engine.Instantiate(original as GameObject, parent);
        }

        /// <summary>The scripts destroy only textures, and these hold no pixels, so there is nothing to free.</summary>
        public static void Destroy(Object obj) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the listed component types, only RectTransform is used, and only to pick the
            // transform. Unity also adds each listed component.
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        [Obsolete("use activeSelf or activeInHierarchy")]
        public bool active => activeInHierarchy;

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            Engine.Changed(this, was);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        /// <summary>Components of this object and its descendants, depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            found.AddRange(g.components.OfType<T>());
            foreach (Transform child in g.transform.children) Collect(child.gameObject, includeInactive, found);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
            // While a scene is being built, Awake and OnEnable wait for Engine.Load. Unity runs
            // them inside AddComponent on an active object.
            if (activeInHierarchy && !Engine.loading) Engine.Wake(c);
            return c;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public Vector3 position
        {
            // There is no scale: world position adds only rotated local offsets, whereas Unity
            // also applies each parent's scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.Changed(gameObject, was);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>A UI transform anchored at its parent's centre: offsetMin and offsetMax are its corners.</summary>
    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public Vector2 sizeDelta
        {
            get => offsetMax - offsetMin;
            set
            {
                offsetMin = value * -0.5f;
                offsetMax = value * 0.5f;
            }
        }

        public Rect rect => new Rect(offsetMin.x, offsetMin.y, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (gameObject.activeInHierarchy && !Engine.loading) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds no required component, unlike Unity.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    /// <summary>The host's side of the engine: loads a scene and runs its frames.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading;

        /// <summary>The head's rotation, as the headset reports it.</summary>
        public static Quaternion HeadPose = Quaternion.identity;

        public static IEnumerable<GameObject> Roots => all.Where(g => g.transform.parent == null);

        /// <summary>Replaces the scene with the one that build makes, then wakes its active objects.</summary>
        public static void Load(Action build)
        {
            all.Clear();
            coroutines.Clear();
            HeadPose = Quaternion.identity;
            XRSettings.enabled = true;
            Input.Clear();
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject root in Roots.ToList())
                if (root.activeSelf) Activate(root);
        }

        /// <summary>
        /// One frame: Start for new behaviours, Update, coroutines, LateUpdate. While XR is on, the main
        /// camera takes the head pose before the scripts run and again after them, as the headset renders.
        /// </summary>
        public static void Frame()
        {
            Track();
            var behaviours = Roots.SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>(true)).ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Run(behaviours, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (coroutines.Contains(c) && !Step(c)) coroutines.Remove(c);
            Run(behaviours, "LateUpdate");
            Track();
            Input.Clear();
        }

        static void Track()
        {
            Camera main = Camera.main;
            if (XRSettings.enabled && main != null) main.transform.localRotation = HeadPose;
        }

        static void Run(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.isActiveAndEnabled) Send(b, message);
        }

        /// <summary>Calls a script's message, if it has one; an exception is printed and the frame goes on.</summary>
        internal static void Send(Behaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            // A Start written as an iterator only creates its enumerator here, so its body never
            // runs. Unity runs such a Start as a coroutine.
            if (method != null) Call(b, message, () => method.Invoke(b, null));
        }

        internal static void Call(object script, string method, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.Error.WriteLine($"{e.GetType().Name} in {script.GetType().Name}.{method}: {e.Message}");
            }
        }

        internal static void Changed(GameObject g, bool wasActive)
        {
            if (loading || wasActive == g.activeInHierarchy) return;
            if (wasActive) Deactivate(g);
            else Activate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToList())
                if (g.activeInHierarchy) Wake(c);
            foreach (Transform child in g.transform)
                if (child.gameObject.activeSelf && g.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled) Send(b, "OnEnable");
        }

        static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.enabled) Send(b, "OnDisable");
                coroutines.RemoveAll(c => c.owner == b);
            }
            foreach (Transform child in g.transform)
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        /// <summary>
        /// There is no check that the owner is active, whereas Unity refuses to start a coroutine
        /// on an inactive object.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            if (Step(c)) coroutines.Add(c);
            return c;
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        static bool Step(Coroutine c)
        {
            bool running = false;
            Call(c.owner, "coroutine", () =>
            {
                while (!running && c.stack.Count > 0)
                {
                    IEnumerator e = c.stack.Peek();
                    // A yielded Coroutine, like any value other than an IEnumerator, only resumes
                    // this coroutine on the next frame. Unity waits for that coroutine to end.
                    if (!e.MoveNext()) c.stack.Pop();
                    else if (e.Current is IEnumerator inner) c.stack.Push(inner);
                    else running = true;
                }
            });
            return running;
        }

        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(original, parent, map);
            foreach (var pair in map)
            {
                if (!(pair.Key is Component from)) continue;
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            }
            Changed(copy, false);
            return copy;
        }

        /// <summary>References into the copied hierarchy point at the copies; events are copied the same way.</summary>
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is UnityEvent e) return e.Copy(map);
            return value != null && map.TryGetValue(value, out object copy) ? copy : value;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            // Every copy keeps its original's name, whereas Unity names the root copy with a
            // (Clone) suffix.
            var copy = new GameObject(original.name, original.transform.GetType()) { tag = original.tag, self = original.self };
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in original.transform) Copy(child.gameObject, copy.transform, map);
            return copy;
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Unity's networking namespace; the scripts import it but call nothing in it.</summary>
    internal static class Namespace { }
}
