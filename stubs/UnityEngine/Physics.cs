// Stand-in for the Unity engine's physics (UnityEngine): box-bounds colliders, ray and sphere queries, trigger enter messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum ForceMode { Force = 0, Acceleration = 5 }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 Center => Vector3.zero;
        internal virtual Vector3 Size => Vector3.one;

        public Bounds bounds
        {
            get
            {
                Vector3 s = Size, l = transform.lossyScale;
                return new Bounds(transform.TransformPoint(Center), new Vector3(Mathf.Abs(s.x * l.x), Mathf.Abs(s.y * l.y), Mathf.Abs(s.z * l.z)));
            }
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            var b = bounds;
            return Vector3.Max(b.min, Vector3.Min(b.max, position));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 Center => center;
        internal override Vector3 Size => size;
    }

    public class MeshCollider : Collider
    {
        public bool convex;
        public Mesh sharedMesh;
        internal override Vector3 Center => sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero;
        internal override Vector3 Size => sharedMesh != null ? sharedMesh.bounds.size : Vector3.one;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, maxAngularVelocity = 7;

        Vector3 Change(Vector3 f, ForceMode mode) =>
            mode == ForceMode.Force ? f * (Time.fixedDeltaTime / mass) : f * Time.fixedDeltaTime;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) =>
            angularVelocity = Vector3.ClampMagnitude(angularVelocity + Change(transform.rotation * torque, mode), maxAngularVelocity);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4, AllLayers = -1;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Physics() { Host.Resetting += () => touching.Clear(); }

        static IEnumerable<Collider> Query(int layerMask)
        {
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                    yield return c;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var d = direction.normalized;
            foreach (var c in Query(layerMask))
            {
                var b = c.bounds;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-8f)
                    {
                        if (origin[i] < b.min[i] || origin[i] > b.max[i])
                            exit = -1;
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
                    if (t1 > t2)
                        (t1, t2) = (t2, t1);
                    enter = Mathf.Max(enter, t1);
                    exit = Mathf.Min(exit, t2);
                }
                if (enter < 0 || enter > exit || enter > maxDistance || (hitInfo.collider != null && enter >= hitInfo.distance))
                    continue;
                hitInfo = new RaycastHit { distance = enter, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var r = new List<Collider>();
            foreach (var c in Query(layerMask))
                if ((c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                    r.Add(c);
            return r.ToArray();
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        internal static void Simulate()
        {
            var all = new List<Collider>(Query(AllLayers));
            var box = all.ConvertAll(c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                if (!all[i].isTrigger)
                    continue;
                for (int j = 0; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (j != i && !(b.isTrigger && j < i) && Overlap(box[i], box[j]) && (a.GetComponentInParent<Rigidbody>() || b.GetComponentInParent<Rigidbody>()))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                            entered.Add((a, b));
                    }
                }
            }
            touching = now;
            foreach (var (a, b) in entered)
            {
                a.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                b.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
