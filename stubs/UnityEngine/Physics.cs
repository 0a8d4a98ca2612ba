// Stand-in for Unity's colliders and Physics: no rigid bodies. Colliders have world bounds (axis-aligned
// boxes); each frame overlapping pairs where one is a trigger get OnTriggerEnter/Stay/Exit, and Raycast
// hits the bounds of the colliders that are not triggers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool _isTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return _isTrigger; } set { _isTrigger = value; } }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        // The world box of a local box at center with the given half extents.
        protected Bounds WorldBox(Vector3 center, Vector3 extents)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector3 e = new Vector3(Mathf.Abs(extents.x * scale.x), Mathf.Abs(extents.y * scale.y), Mathf.Abs(extents.z * scale.z));
            Quaternion r = t.rotation;
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            Vector3 world = new Vector3(
                Mathf.Abs(ax.x) * e.x + Mathf.Abs(ay.x) * e.y + Mathf.Abs(az.x) * e.z,
                Mathf.Abs(ax.y) * e.x + Mathf.Abs(ay.y) * e.y + Mathf.Abs(az.y) * e.z,
                Mathf.Abs(ax.z) * e.x + Mathf.Abs(ay.z) * e.y + Mathf.Abs(az.z) * e.z);
            return new Bounds(t.TransformPoint(center), world * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 _center;
        [SerializeField] private Vector3 _size = Vector3.one;

        public Vector3 center { get { return _center; } set { _center = value; } }
        public Vector3 size { get { return _size; } set { _size = value; } }

        public override Bounds bounds
        {
            get { return WorldBox(_center, _size * 0.5f); }
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 _center;
        [SerializeField] private float _radius = 0.5f;
        [SerializeField] private float _height = 2f;
        [SerializeField] private int _direction = 1;

        public Vector3 center { get { return _center; } set { _center = value; } }
        public float radius { get { return _radius; } set { _radius = value; } }
        public float height { get { return _height; } set { _height = value; } }
        public int direction { get { return _direction; } set { _direction = value; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 extents = Vector3.one * _radius;
                extents[_direction] = Mathf.Max(_radius, _height * 0.5f);
                return WorldBox(_center, extents);
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 _size = Vector2.one;
        [SerializeField] private Vector2 _offset;

        public Vector2 size { get { return _size; } set { _size = value; } }
        public Vector2 offset { get { return _offset; } set { _offset = value; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Only the scale reaches the size, so a rotated box keeps its unrotated extents,
                // unlike Unity, whose bounds enclose the rotated box; the offset itself is still
                // rotated by TransformPoint.
                return new Bounds(transform.TransformPoint(_offset), new Vector3(_size.x * Mathf.Abs(s.x), _size.y * Mathf.Abs(s.y), 0f));
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static HashSet<KeyValuePair<Collider, Collider>> _touching = new HashSet<KeyValuePair<Collider, Collider>>();

        private static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.live || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Collider collider = c as Collider;
                    if (collider != null && collider.enabled) list.Add(collider);
                }
            }
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (Collider c in ActiveColliders())
            {
                // Triggers are always skipped, unlike Unity, where queries hit triggers by default
                // unless Physics.queriesHitTriggers is off or QueryTriggerInteraction.Ignore is
                // passed.
                if (c.isTrigger || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                Bounds b = c.bounds;
                float distance;
                if (!b.IntersectRay(ray, out distance) || distance > maxDistance) continue;
                if (hit && distance >= hitInfo.distance) continue;
                hit = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = c };
            }
            return hit;
        }

        internal static void StepTriggers()
        {
            List<Collider> colliders = ActiveColliders();
            Bounds[] bounds = new Bounds[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) bounds[i] = colliders[i].bounds;
            HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // No Rigidbody is needed for a pair to get messages, unlike Unity, which sends
                    // trigger messages only when one of the two has a Rigidbody; colliders on the
                    // same GameObject never pair.
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (bounds[i].Intersects(bounds[j])) touching.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in touching)
            {
                Send(pair, _touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (KeyValuePair<Collider, Collider> pair in _touching)
            {
                if (touching.Contains(pair) || pair.Key.destroyed || pair.Value.destroyed) continue;
                if (!pair.Key.gameObject.activeInHierarchy || !pair.Value.gameObject.activeInHierarchy) continue;
                if (!pair.Key.enabled || !pair.Value.enabled) continue;
                Send(pair, "OnTriggerExit");
            }
            _touching = touching;
        }

        private static void Send(KeyValuePair<Collider, Collider> pair, string message)
        {
            if (!pair.Key.destroyed && !pair.Value.destroyed) pair.Key.gameObject.SendMessage(message, pair.Value);
            if (!pair.Key.destroyed && !pair.Value.destroyed) pair.Value.gameObject.SendMessage(message, pair.Key);
        }

        internal static void Reset()
        {
            _touching.Clear();
        }
    }
}
