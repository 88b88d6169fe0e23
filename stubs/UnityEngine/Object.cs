// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms,
// with Unity's names for what this project's scripts call. Plain C#: no renderer and no editor.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        private static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives just the name, or "null" once destroyed; Unity's ToString appends the type in
        /// parentheses after the name.
        /// </summary>
        public override string ToString() => destroyed ? "null" : name;

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        /// <summary>Clears the engine state that a copy made by Instantiate must not share.</summary>
        internal virtual void ResetCopy() { }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Engine.Copy(original, parent, t =>
            {
                t.position = position;
                t.rotation = rotation;
            });
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Copy(original, parent, null);
        }

        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private bool _activeSelf = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.go = this;
            this.components.Add(t);
            Engine.objects.Add(this);
            foreach (var type in components)
            {
                if (type != typeof(RectTransform)) AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer), typeof(SphereCollider));
            go.GetComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString() };
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public GameObject gameObject => destroyed ? throw new MissingReferenceException(GetType().Name) : go;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awake && go.activeInHierarchy) Engine.Enable(mb, value);
            }
        }

        public bool isActiveAndEnabled => !destroyed && _enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, onEnableSent, started;
        internal CancellationTokenSource cancellation;

        public CancellationToken destroyCancellationToken
        {
            get
            {
                cancellation ??= new CancellationTokenSource();
                if (destroyed) cancellation.Cancel();
                return cancellation.Token;
            }
        }

        internal override void ResetCopy()
        {
            awake = onEnableSent = started = false;
            cancellation = null;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only runs the constructor; Unity's CreateInstance also calls Awake and OnEnable on the
        /// new instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public int childCount => children.Count;

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                var ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
        }

        internal void Attach(Transform parent)
        {
            _parent = parent;
            parent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var v = Quaternion.Inverse(rotation) * (point - position);
            var s = lossyScale;
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base($"The object of type '{message}' has been destroyed but you are still trying to access it.")
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; Unity's attribute keeps it in a public field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The tooltip text is dropped; Unity's attribute keeps it in a public field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The limits are dropped; Unity's attribute keeps min and max in public fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
