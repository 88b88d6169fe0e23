// Stand-in for the Unity engine's physics, cameras, textures and gizmos (UnityEngine): sphere
// colliders with overlap and ray queries, renderer bounds, camera frustum planes. Nothing is
// simulated and nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }

    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal Vector3 worldCenter => transform.TransformPoint(center);

        internal float worldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Mathf.Max(System.MathF.Abs(s.x), Mathf.Max(System.MathF.Abs(s.y), System.MathF.Abs(s.z)));
            }
        }

        public override Bounds bounds => new Bounds(worldCenter, Vector3.one * (2 * worldRadius));
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        private static IEnumerable<SphereCollider> Active() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<SphereCollider>()).Where(c => !c.destroyed).ToList();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Active().Where(c => (1 << c.gameObject.layer & layerMask) != 0 && Vector3.Distance(c.worldCenter, position) <= radius + c.worldRadius).ToArray<Collider>();
        }

        /// <summary>Every collider that the ray enters within maxDistance; none that holds the origin.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var c in Active())
            {
                var toOrigin = origin - c.worldCenter;
                float r = c.worldRadius, b = Vector3.Dot(toOrigin, dir), q = toOrigin.sqrMagnitude - r * r;
                if (q <= 0 || b * b - q < 0) continue;
                float t = -b - System.MathF.Sqrt(b * b - q);
                if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = t, point = origin + dir * t });
            }
            return hits.ToArray();
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get => transform.position; set => transform.position = value; }

        /// <summary>
        /// Moves the transform at once; Unity applies MovePosition during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    /// <summary>Its bounds are the unit box, scaled by lossyScale, at the object's position.</summary>
    public class MeshRenderer : Renderer
    {
    }

    public enum PrimitiveType
    {
        Sphere
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        /// <summary>
        /// Fixed at 16:9 unless set; Unity's camera takes its aspect from the screen or target
        /// texture by default.
        /// </summary>
        public float aspect { get; set; } = 16f / 9f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public RenderTexture targetTexture { get; set; }

        /// <summary>Draws nothing: there is no renderer.</summary>
        public void Render()
        {
        }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far planes, their normals pointing inward.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            var t = camera.transform;
            Vector3 p = t.position, f = t.forward, r = t.right, u = t.rotation * Vector3.up;
            float tanV = System.MathF.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2), tanH = tanV * camera.aspect;
            return new[]
            {
                new Plane(r + f * tanH, p),
                new Plane(-r + f * tanH, p),
                new Plane(u + f * tanV, p),
                new Plane(-u + f * tanV, p),
                new Plane(f, p + f * camera.nearClipPlane),
                new Plane(-f, p + f * camera.farClipPlane)
            };
        }

        /// <summary>False when the box lies wholly outside one of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (var plane in planes)
            {
                var n = plane.normal;
                var e = bounds.extents;
                var farthest = bounds.center + new Vector3(n.x >= 0 ? e.x : -e.x, n.y >= 0 ? e.y : -e.y, n.z >= 0 ? e.z : -e.z);
                if (plane.GetDistanceToPoint(farthest) < 0) return false;
            }
            return true;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// The depth argument is ignored; Unity's RenderTexture stores it as its depth buffer size.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    /// <summary>Keeps its size; no pixels are read or drawn.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawWireMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
