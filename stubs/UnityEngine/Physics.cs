// Stand-in for Unity's 2D and 3D physics (UnityEngine): not Unity. Boxes are axis-aligned; bodies fall
// and move by their velocity, and a 2D body lands on a solid top; there is no other collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }
    public enum ForceMode { Force, Impulse }

    /// <summary>What the host's physics step and queries need of a collider: an axis-aligned box.</summary>
    public interface IBox
    {
        bool Live { get; }
        bool Trigger { get; }
        Vector3 Min { get; }
        Vector3 Max { get; }
    }

    public class Collider2D : Behaviour, IBox
    {
        public bool isTrigger;
        public bool Live => enabled && gameObject.activeInHierarchy;
        public bool Trigger => isTrigger;
        internal virtual Vector3 Center => transform.position;
        internal virtual Vector2 Extents => new Vector2(0, 0);
        public Vector3 Min => Center - (Vector3)Extents + new Vector3(0, 0, -0.5f);
        public Vector3 Max => Center + (Vector3)Extents + new Vector3(0, 0, 0.5f);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        internal override Vector3 Center
        {
            get { Vector3 s = transform.lossyScale; return transform.position + transform.rotation * new Vector3(offset.x * s.x, offset.y * s.y, 0); }
        }
        internal override Vector2 Extents
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
        }
    }

    public class PlatformEffector2D : Behaviour
    {
        public float rotationalOffset;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, gravityScale = 1, angularVelocity;
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force / mass;
        /// <summary>
        /// Divides by mass; in Unity torque changes angular velocity through the body's inertia.
        /// </summary>
        public void AddTorque(float torque) => angularVelocity += torque / mass * Time.fixedDeltaTime;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector2 gravity { get; set; }
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> On(int mask) => Host.Colliders<Collider2D>().Where(c => (mask & (1 << c.gameObject.layer)) != 0);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Vector3 p = point;
            return On(layerMask).Select(c => (c, d: DistanceToBox(p, c))).Where(h => h.d <= radius).OrderBy(h => h.d).Select(h => h.c).FirstOrDefault();
        }

        static float DistanceToBox(Vector3 p, Collider2D c)
        {
            float dx = Math.Max(Math.Max(c.Min.x - p.x, p.x - c.Max.x), 0), dy = Math.Max(Math.Max(c.Min.y - p.y, p.y - c.Max.y), 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = direction / direction.magnitude;
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in On(layerMask))
            {
                float near = 0, far = distance;
                if (Slab(origin.x, d.x, c.Min.x, c.Max.x, ref near, ref far) && Slab(origin.y, d.y, c.Min.y, c.Max.y, ref near, ref far) && near < hit.distance)
                    hit = new RaycastHit2D { collider = c, distance = near };
            }
            return hit;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) => Raycast(start, end - start, (end - start).magnitude);

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        public static bool GetIgnoreCollision(Collider2D a, Collider2D b) => ignored.Contains((a, b));
    }

    public class Collider : Behaviour, IBox
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;
        public bool Live => enabled && gameObject.activeInHierarchy;
        public bool Trigger => isTrigger;
        /// <summary>
        /// Every Collider here is a box of size times lossy scale; Unity's base Collider has no
        /// size, and each shape subclass sets its own bounds.
        /// </summary>
        Vector3 Half { get { Vector3 s = Vector3.Scale(transform.lossyScale, size); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; } }
        public Vector3 Min => transform.position - Half;
        public Vector3 Max => transform.position + Half;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
    }
}
