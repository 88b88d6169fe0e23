// Stand-in for the Unity engine's player loop (UnityEngine): frames, messages, time, input, cursor,
// debug output and scenes. Engine.RunFrame, Input.SetKey, Input.SetMouseButton, Input.SetAxis and
// SceneManager.AddScene are host-side members for the start and the tests; the rest keeps Unity's names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static int loading;
        internal static bool inFrame;
        private static readonly FrameContext context = new FrameContext();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs one frame: time and input, Start, FixedUpdate, Update, the continuations posted
        /// before this step, deferred destroys, then a pending scene load.
        /// </summary>
        public static void RunFrame()
        {
            Install();
            inFrame = true;
            Time.frames++;
            Input.Advance();
            var behaviours = Behaviours();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                if (!b.isActiveAndEnabled) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (var message in new[] { "FixedUpdate", "Update" })
            {
                foreach (var b in behaviours)
                {
                    if (b.started && b.isActiveAndEnabled) Send(b, message);
                }
            }
            context.RunPosted();
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            inFrame = false;
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void Install()
        {
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awake && b.isActiveAndEnabled).ToList();
        }

        internal static void Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (loading > 0) return;
            if (!b.awake)
            {
                b.awake = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.onEnableSent && b.go.activeInHierarchy) Enable(b, true);
        }

        internal static void Enable(MonoBehaviour b, bool on)
        {
            if (b.onEnableSent == on) return;
            b.onEnableSent = on;
            Send(b, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>Awake and OnEnable for a tree that has become active in the hierarchy.</summary>
        internal static void Activate(GameObject go)
        {
            if (loading > 0) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy) Wake(b);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                Enable(b, false);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is Component c && !(o is Transform))
            {
                if (c.destroyed) return;
                if (c is MonoBehaviour b) Finish(b);
                c.go.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = o as GameObject ?? (o as Transform)?.gameObject;
            if (go == null)
            {
                o.destroyed = true;
                return;
            }
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            DestroyTree(go);
            go.transform.parent?.children.Remove(go.transform);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (var c in go.components)
            {
                if (c is MonoBehaviour b) Finish(b);
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void Finish(MonoBehaviour b)
        {
            Enable(b, false);
            if (b.awake) Send(b, "OnDestroy");
            b.cancellation?.Cancel();
        }

        /// <summary>
        /// Instantiate: copies the tree of the original's game object, points each field that
        /// refers inside the tree at its copy, places the copy, then wakes it.
        /// </summary>
        internal static Object Copy(Object original, Transform parent, Action<Transform> place)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            loading++;
            GameObject root;
            try
            {
                root = CopyTree(source, parent, map);
                root.name = source.name + "(Clone)";
                foreach (var copy in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                {
                    for (var t = copy.GetType(); t != typeof(Object); t = t.BaseType)
                    {
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (f.GetValue(copy) is Object value && map.TryGetValue(value, out var replacement)) f.SetValue(copy, replacement);
                        }
                    }
                }
                place?.Invoke(root.transform);
            }
            finally
            {
                loading--;
            }
            if (root.activeInHierarchy) Activate(root);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var st = source.transform;
            var copy = new GameObject(source.name, st is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            var t = copy.transform;
            t.Attach(parent);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[st] = t;
            foreach (var c in source.components.Skip(1))
            {
                var cc = (Component)c.ShallowCopy();
                cc.ResetCopy();
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in st.children) CopyTree(child.gameObject, t, map);
            return copy;
        }

        private sealed class FrameContext : SynchronizationContext
        {
            private readonly Queue<(SendOrPostCallback, object)> posted = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (posted) posted.Enqueue((d, state));
            }

            public override void Send(SendOrPostCallback d, object state) => d(state);

            public override SynchronizationContext CreateCopy() => this;

            public void RunPosted()
            {
                int count;
                lock (posted) count = posted.Count;
                for (int i = 0; i < count; i++)
                {
                    (SendOrPostCallback d, object state) item;
                    lock (posted) item = posted.Dequeue();
                    try
                    {
                        item.d(item.state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }

    public static class Time
    {
        internal static long frames;
        public static float time => frames * 0.02f;
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode
    {
        Space = 32,
        Q = 113,
        Mouse0 = 323,
        Mouse1 = 324
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }

        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void Advance()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception)
        {
            var trace = exception.StackTrace?.Split('\n')[0].Trim();
            Console.Error.WriteLine($"{exception.GetType().Name}: {exception.Message}\n  {trace}");
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToArray();
        }
    }

    public static class SceneManager
    {
        private static readonly List<(string name, System.Action build)> scenes = new List<(string, System.Action)>();
        private static int active = -1;
        private static int pending = -1;

        /// <summary>Host side: adds a scene to the end of the build list, with its builder.</summary>
        public static void AddScene(string name, System.Action build) => scenes.Add((name, build));

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

        /// <summary>Asked during a frame, the load happens at that frame's end; else at once.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) throw new System.ArgumentException($"Scene {sceneBuildIndex} is not in the build list");
            pending = sceneBuildIndex;
            if (!Engine.inFrame) LoadPending();
        }

        public static Scene GetActiveScene() => new Scene { name = active < 0 ? null : scenes[active].name, buildIndex = active };

        internal static void LoadPending()
        {
            if (pending < 0) return;
            Engine.Install();
            foreach (var o in GetActiveScene().GetRootGameObjects()) Engine.DestroyNow(o);
            active = pending;
            pending = -1;
            Engine.loading++;
            try
            {
                scenes[active].build();
            }
            finally
            {
                Engine.loading--;
            }
            foreach (var o in Engine.objects.Where(o => o.transform.parent == null && o.activeSelf).ToList()) Engine.Activate(o);
        }
    }
}
