// Stand-in for the Unity engine (UnityEngine): its object model, the frame loop with simulated
// time, coroutines and scene loading. A plain stand-in that lets the game's scripts run, not a
// rebuild of Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of the object's tree, while Unity acts only on a root object and
            // warns for any other.
            go.transform.Root.gameObject.kept = true;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // Only Awake is run on activation, once per script; OnEnable and OnDisable, which
            // Unity calls on activation and deactivation, are never called here.
            if (!was && activeInHierarchy)
            {
                Engine.AwakeTree(this);
            }
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy)
            {
                Engine.Awake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Searches this object and inactive children alike, while Unity's default returns
        /// components only from active objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        // Calls the named method on every script of this object; with no receiver nothing happens.
        public void SendMessage(string methodName, object value = null)
        {
            // Scripts on inactive objects get the message too, and a missing receiver logs
            // nothing, while Unity sends no messages to inactive objects and by default logs an
            // error when no script has the method.
            foreach (Component component in components.ToList())
            {
                MethodInfo method = Engine.Method(component.GetType(), methodName);
                if (method != null)
                {
                    Engine.Call(component, method, method.GetParameters().Length == 1 ? new[] { value } : new object[0]);
                }
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// Also serves as the local rotation, since localRotation reads and writes it, while in
        /// Unity eulerAngles is the world rotation, which includes the parents'.
        /// </summary>
        public Vector3 eulerAngles { get; set; }
        public Quaternion localRotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }
        public int childCount => children.Count;
        internal Transform Root => parent == null ? this : parent.Root;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent)
        {
            // Local position, scale and rotation are kept as they are, while Unity's SetParent
            // keeps the world position by default and changes the local values.
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Func<bool> ready = () => true;
        private long notBeforeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Alive => !done && owner.gameObject != null && owner.gameObject.activeInHierarchy && !owner.destroyed;
        internal bool Ready => Engine.frameCount >= notBeforeFrame && ready();

        internal void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    break;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                notBeforeFrame = Engine.frameCount + 1;
                double until = Time.now + (current is WaitForSeconds wait ? wait.seconds : 0);
                ready = current switch
                {
                    WaitForSeconds _ => () => Time.now >= until - 1e-6,
                    Coroutine other => () => other.done,
                    AsyncOperation operation => () => operation.isDone,
                    _ => () => true,
                };
                return;
            }
            done = true;
        }
    }

    namespace SceneManagement
    {
        public struct Scene
        {
            public string name { get; internal set; }
            public int buildIndex { get; internal set; }
        }
    }

    /// <summary>
    /// The host's side of the stand-in: the build list, the scene builder, and the calls that run
    /// frames of simulated time.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static long frameCount;
        internal static Scene activeScene;
        private static string pendingScene;
        private static bool building;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Scene names by build index.</summary>
        public static string[] BuildList = new string[0];
        /// <summary>Builds the objects of the named scene; called when a scene opens.</summary>
        public static Action<string> SceneBuilder = name => { };
        /// <summary>What scripts threw, as Unity logs it and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Every object that is not destroyed.</summary>
        public static IReadOnlyList<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();

        /// <summary>Destroys every object and forgets the frame count, the prefs and the scene.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            Exceptions.Clear();
            PlayerPrefs.DeleteAll();
            Application.QuitCalled = false;
            frameCount = 0;
            pendingScene = null;
            activeScene = default;
            Time.timeScale = 1;
        }

        /// <summary>Opens a scene at once (the host's first scene).</summary>
        public static void Open(string name)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
            {
                DestroyTree(go);
            }
            objects.RemoveAll(o => o.destroyed);
            activeScene = new Scene { name = name, buildIndex = Array.IndexOf(BuildList, name) };
            building = true;
            try
            {
                SceneBuilder(name);
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    AwakeTree(go);
                }
            }
            // As in Unity, a new scene's scripts have run Start before any input reaches them.
            StartScripts(Live());
        }

        internal static void LoadScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>Runs one frame: Start, Update, coroutines, SyncVar hooks, then the frame's end.</summary>
        public static void Frame()
        {
            // Only Start, Update and coroutines run each frame; Unity's FixedUpdate and LateUpdate
            // are never called here.
            List<MonoBehaviour> live = Live();
            StartScripts(live);
            foreach (MonoBehaviour script in live.Where(s => s.started && Runs(s)))
            {
                Invoke(script, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.Alive && coroutine.Ready)
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => !c.Alive);
            Networking.NetworkBehaviour.DeliverSyncVars();
            // Destroying calls no OnDestroy, while Unity sends it to each script being destroyed,
            // including on a scene change.
            foreach (Object obj in destroyQueue.ToList())
            {
                if (obj is GameObject go)
                {
                    DestroyTree(go);
                }
                else
                {
                    obj.destroyed = true;
                    (obj as Component)?.gameObject.components.Remove((Component)obj);
                }
            }
            destroyQueue.Clear();
            objects.RemoveAll(o => o.destroyed);
            frameCount++;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Open(name);
            }
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            for (long frames = (long)Math.Round(seconds / Step); frames > 0; frames--)
            {
                Frame();
            }
        }

        private static List<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void StartScripts(List<MonoBehaviour> live)
        {
            foreach (MonoBehaviour script in live.Where(s => !s.started && Runs(s)))
            {
                script.started = true;
                Invoke(script, "Start");
            }
        }

        private static bool Runs(MonoBehaviour script)
        {
            return script.enabled && !script.destroyed && script.gameObject.activeInHierarchy;
        }

        private static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ToList().ForEach(c => DestroyTree(c.gameObject));
        }

        internal static void Awake(Component component)
        {
            if (!building && component is MonoBehaviour script && !script.awoken)
            {
                script.awoken = true;
                Invoke(script, "Awake");
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            foreach (Component component in go.components.ToList())
            {
                Awake(component);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    AwakeTree(child.gameObject);
                }
            }
        }

        /// <summary>Calls a script's message method (Start, OnMouseDown, a button handler...) if it has one.</summary>
        public static bool Invoke(Component component, string methodName, params object[] args)
        {
            MethodInfo method = Method(component.GetType(), methodName, args.Length);
            if (method == null)
            {
                return false;
            }
            Call(component, method, args);
            return true;
        }

        internal static MethodInfo Method(Type type, string name, int parameters = -1)
        {
            if (!methods.TryGetValue((type, name + parameters), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && (parameters < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == parameters));
                }
                methods[(type, name + parameters)] = method;
            }
            return method;
        }

        internal static void Call(Component component, MethodInfo method, object[] args)
        {
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < args.Length && i < parameters.Length; i++)
            {
                if (args[i] is string text && parameters[i].ParameterType != typeof(string))
                {
                    args[i] = Convert.ChangeType(text, parameters[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            try
            {
                object result = method.Invoke(component, args);
                if (result is IEnumerator routine && component is MonoBehaviour script)
                {
                    script.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
