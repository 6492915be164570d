// Stand-in for the Unity engine's physics and camera: box-shaped colliders, a rigidbody that keeps
// its velocity and moves nothing by itself, raycasts and an orthographic camera's screen rays.
// No gravity and no collision response; rotation and scale are ignored. Screen is set by the host.
// Not Unity.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;

        internal abstract void Box(out Vector3 min, out Vector3 max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            min = transform.position + center - size * 0.5f;
            max = transform.position + center + size * 0.5f;
        }
    }

    /// <summary>Standing upright: its box is radius wide and height tall.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float height = 2f;
        public float radius = 0.5f;

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 half = new Vector3(radius, System.Math.Max(height * 0.5f, radius), radius);
            min = transform.position + center - half;
            max = transform.position + center + half;
        }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>Mass 1: an impulse adds itself to the velocity.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }
    }

    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask layerMask) { return layerMask.mask; }
        public static implicit operator LayerMask(int value) { return new LayerMask { mask = value }; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            // A mask of −1 lets every layer be hit; Unity's default, Physics.DefaultRaycastLayers,
            // leaves out the Ignore Raycast layer.
            return Cast(ray.origin, ray.direction, maxDistance, -1, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, maxDistance, layerMask, out RaycastHit hitInfo);
        }

        /// <summary>The nearest collider whose box the ray enters within maxDistance; one holding the origin is not hit.</summary>
        private static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            foreach (GameObject obj in Engine.objects)
            {
                if (!obj.active || (layerMask & (1 << obj.layer)) == 0) continue;
                foreach (Component component in obj.components)
                {
                    if (!(component is Collider collider) || !collider.enabled) continue;
                    collider.Box(out Vector3 min, out Vector3 max);
                    float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                    float enter = 0f, exit = float.MaxValue;
                    bool inside = true;
                    for (int i = 0; i < 3; i++)
                    {
                        inside &= o[i] > lo[i] && o[i] < hi[i];
                        if (d[i] == 0f)
                        {
                            if (o[i] < lo[i] || o[i] > hi[i]) exit = -1f;
                            continue;
                        }
                        // t is measured in units of the direction vector, which is not normalized,
                        // so maxDistance equals a world distance only for a unit-length direction;
                        // Unity normalizes the direction first.
                        float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                        enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                        exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                    }
                    if (inside || enter > exit || enter > nearest) continue;
                    nearest = enter;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera of an active object.</summary>
        public static Camera main
        {
            // Unity's Camera.main returns the first enabled camera tagged MainCamera; this stub
            // ignores the tag.
            get
            {
                foreach (GameObject obj in Engine.objects)
                {
                    Camera camera = obj.GetComponent<Camera>();
                    if (camera != null && camera.enabled && obj.active) return camera;
                }
                return null;
            }
        }

        /// <summary>Orthographic, looking along +z.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 offset = new Vector3((pos.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (pos.y / Screen.height - 0.5f) * 2 * orthographicSize, 0);
            return new Ray(transform.position + offset, new Vector3(0, 0, 1));
        }
    }
}
