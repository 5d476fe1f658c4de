// Stand-in for the Unity engine: 2D physics with axis-aligned boxes, and 3D raycasts against
// axis-aligned boxes, written from what src/ calls. A body falls under gravity, moves by its
// velocity, is pushed out of the solid boxes it overlaps, slows by friction on what it rests on,
// and enter, stay and exit messages go to both objects of each touching pair. Leaves out
// rotation, mass, bounce, joints and every shape but the box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;

        /// <summary>A force over one fixed step, on a mass of 1.</summary>
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;

        internal bool Frozen(int axis) => (constraints & (axis == 0 ? RigidbodyConstraints2D.FreezePositionX : RigidbodyConstraints2D.FreezePositionY)) != 0;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract void Box(out Vector2 min, out Vector2 max);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override void Box(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 centre = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            Vector2 half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2;
            min = centre - half;
            max = centre + half;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f, Skin = 0.01f, Friction = 0.4f;
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static HashSet<(Collider2D, Collider2D, bool)> contacts = new HashSet<(Collider2D, Collider2D, bool)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in Colliders(layerMask))
            {
                c.Box(out Vector2 min, out Vector2 max);
                Vector2 nearest = new Vector2(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y));
                if (Vector2.Distance(point, nearest) <= radius) return c;
            }
            return null;
        }

        /// <summary>A negative distance casts the other way. A ray that starts inside a box hits it.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            if (distance < 0)
            {
                direction = direction * -1;
                distance = -distance;
            }
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = distance;
            foreach (Collider2D c in Colliders(layerMask))
            {
                c.Box(out Vector2 min, out Vector2 max);
                float d = Physics.Enter(origin, direction.normalized, new Vector3(min.x, min.y, -1), new Vector3(max.x, max.y, 1), out _);
                if (d >= 0 && d <= nearest)
                {
                    nearest = d;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static IEnumerable<Collider2D> Colliders(int layerMask) => Host.Components<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);

        /// <summary>One fixed step: move the bodies, push them out of solid boxes, then tell the contacts.</summary>
        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in Host.Components<Rigidbody2D>())
            {
                Vector2 v = body.velocity;
                v.y += Gravity * body.gravityScale * dt;
                for (int axis = 0; axis < 2; axis++)
                    if (body.Frozen(axis)) v[axis] = 0;
                body.velocity = v;
                body.transform.position = body.transform.position + (Vector3)(v * dt);
            }

            List<Collider2D> all = Host.Components<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D, bool)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.GetComponent<Rigidbody2D>(), rb = b.GetComponent<Rigidbody2D>();
                    if (a.gameObject == b.gameObject || (ra == null && rb == null) || ignored.Contains((a.gameObject.layer, b.gameObject.layer)))
                        continue;
                    a.Box(out Vector2 aMin, out Vector2 aMax);
                    b.Box(out Vector2 bMin, out Vector2 bMax);
                    Vector2 overlap = new Vector2(Math.Min(aMax.x, bMax.x) - Math.Max(aMin.x, bMin.x), Math.Min(aMax.y, bMax.y) - Math.Max(aMin.y, bMin.y));
                    if (overlap.x < -Skin || overlap.y < -Skin)
                        continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger)
                    {
                        int axis = overlap.x < overlap.y ? 0 : 1;
                        float depth = Math.Max(0, overlap[axis]) * Math.Sign((bMin + bMax)[axis] - (aMin + aMax)[axis]);
                        bool aMoves = ra != null && !ra.Frozen(axis), bMoves = rb != null && !rb.Frozen(axis);
                        float share = aMoves && bMoves ? 0.5f : 1;
                        if (aMoves) Push(ra, axis, -depth * share);
                        if (bMoves) Push(rb, axis, depth * share);
                    }
                    now.Add((a, b, trigger));
                }

            foreach (var (a, b, trigger) in now)
                Tell(a, b, trigger, contacts.Contains((a, b, trigger)) ? "Stay" : "Enter");
            foreach (var (a, b, trigger) in contacts.Where(c => !now.Contains(c)).ToList())
                Tell(a, b, trigger, "Exit");
            contacts = now;
        }

        static void Push(Rigidbody2D body, int axis, float amount)
        {
            Vector3 p = body.transform.position;
            p[axis] += amount;
            body.transform.position = p;
            Vector2 v = body.velocity;
            if (v[axis] * amount < 0) v[axis] = 0;
            // Friction slows a body that rests on something.
            if (axis == 1 && amount > 0)
                v.x = Math.Sign(v.x) * Math.Max(0, Math.Abs(v.x) + Friction * Gravity * body.gravityScale * Time.deltaTime);
            body.velocity = v;
        }

        static void Tell(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                object arg = trigger ? other : new Collision2D { gameObject = other.gameObject };
                foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Host.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", arg);
            }
        }
    }

    /// <summary>A 3D box centred on its object, of size times the object's scale.</summary>
    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (BoxCollider box in Host.Components<BoxCollider>())
            {
                Vector3 s = box.transform.lossyScale, c = box.transform.position;
                Vector3 half = new Vector3(Mathf.Abs(box.size.x * s.x), Mathf.Abs(box.size.y * s.y), Mathf.Abs(box.size.z * s.z)) * 0.5f;
                float d = Enter(ray.origin, ray.direction, c - half, c + half, out Vector3 normal);
                // A ray that starts inside a box hits it here at distance 0 with a zero normal,
                // while Unity's Physics.Raycast does not report a collider the ray starts inside.
                if (d >= 0 && d < nearest)
                {
                    nearest = d;
                    hitInfo.point = ray.origin + ray.direction * d;
                    hitInfo.normal = normal;
                }
            }
            return nearest < float.MaxValue;
        }

        /// <summary>
        /// How far along a unit direction the ray enters the box (0 when it starts inside), with the
        /// normal of the face it enters by; -1 when it misses.
        /// </summary>
        internal static float Enter(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out Vector3 normal)
        {
            float near = 0, far = float.MaxValue;
            normal = new Vector3();
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return -1;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    normal = new Vector3();
                    normal[i] = -Math.Sign(direction[i]);
                }
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1;
            }
            return near;
        }
    }
}
