// Stand-in of Unity's physics (not Unity itself): colliders as simple boxes and spheres, rays, rigid
// bodies that fall and stop on contact, a character controller that rests on what is below it, and the
// trigger and collision messages of each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal abstract Vector3 Center { get; }
        internal abstract Vector3 Half { get; }
        internal virtual float Radius { get { return -1; } }
        internal Vector3 Min { get { return Center - Half; } }
        internal Vector3 Max { get { return Center + Half; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Center { get { return transform.position + transform.rotation * center; } }
        /// <summary>
        /// Half extents of the axis-aligned box around the rotated box; every overlap and ray test
        /// uses that box, so a turned box collides as a larger one, unlike Unity's oriented box
        /// test.
        /// </summary>
        internal override Vector3 Half
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 a = r * new Vector3(size.x / 2, 0, 0), b = r * new Vector3(0, size.y / 2, 0), c = r * new Vector3(0, 0, size.z / 2);
                return new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center { get { return transform.position + transform.rotation * center; } }
        internal override Vector3 Half { get { return new Vector3(radius, radius, radius); } }
        internal override float Radius { get { return radius; } }
    }

    // An upright box of radius and height that walks, and is held up by the colliders below it.
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f, stepOffset = 0.3f;
        public bool isGrounded;
        internal override Vector3 Center { get { return transform.position + center; } }
        /// <summary>
        /// An upright box, with half width radius on both x and z, takes the place of Unity's
        /// capsule, so its corners catch where a capsule would slide past.
        /// </summary>
        internal override Vector3 Half { get { return new Vector3(radius, height / 2, radius); } }

        /// <summary>
        /// Unity's SimpleMove returns whether the controller ended up grounded; this one returns
        /// nothing, so isGrounded has to be read afterwards.
        /// </summary>
        public void SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, -9.81f, speed.z) * Time.deltaTime);
        }

        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            transform.position = start + new Vector3(motion.x, 0, motion.z);
            Vector3 min = Min, max = Max;
            min.y += stepOffset;
            // Any overlap after the horizontal step, with the bottom raised by stepOffset, undoes
            // the whole horizontal move, so the controller stops at a wall instead of sliding
            // along it as Unity's does.
            if (Physics.Solid().Any(c => c.gameObject != gameObject && Physics.Overlaps(min, max, c)))
                transform.position = start;
            // Upward motion is applied with no check against what is above, so the controller can
            // rise into a ceiling that Unity's controller would stop it at.
            if (motion.y >= 0)
            {
                transform.position = transform.position + new Vector3(0, motion.y, 0);
                if (motion.y > 0) isGrounded = false;
                return;
            }
            min = Min;
            max = Max;
            float bottom = min.y, floor = float.NegativeInfinity;
            foreach (Collider c in Physics.Solid())
            {
                Vector3 cmin = c.Min, cmax = c.Max;
                if (c.gameObject != gameObject && cmax.y <= bottom + 0.01f && cmax.y > floor
                    && cmin.x < max.x && cmax.x > min.x && cmin.z < max.z && cmax.z > min.z)
                    floor = cmax.y;
            }
            isGrounded = bottom + motion.y <= floor;
            transform.position = transform.position + new Vector3(0, Math.Max(bottom + motion.y, floor) - bottom, 0);
        }
    }

    // Forces change the velocity; gravity pulls; the body stops and rests where it first touches a
    // solid collider, until a new force moves it.
    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public float mass = 1;
        public Vector3 velocity;
        bool resting;

        public void AddForce(Vector3 force)
        {
            if (isKinematic) return;
            velocity = velocity + force / mass * Time.deltaTime;
            resting = false;
        }

        internal void Step(List<Collider> all)
        {
            if (isKinematic || resting) return;
            if (useGravity) velocity.y -= 9.81f * Time.deltaTime;
            Vector3 d = velocity * Time.deltaTime;
            int steps = Math.Max(1, (int)Math.Ceiling(d.magnitude / 0.25f));
            Collider[] mine = gameObject.GetComponents<Collider>().Where(c => c.enabled && !c.isTrigger).ToArray();
            for (int k = 0; k < steps; k++)
            {
                transform.position = transform.position + d / steps;
                if (mine.Any(m => all.Any(o => o.gameObject != gameObject && !o.isTrigger && !Physics.pairs.ContainsKey(Physics.Key(m, o))
                    && !Physics.ignored.Contains(Physics.Key(m, o)) && Physics.Overlap(m, o))))
                {
                    velocity = Vector3.zero;
                    resting = true;
                    return;
                }
            }
        }
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        internal static Dictionary<Tuple<Collider, Collider>, bool> pairs = new Dictionary<Tuple<Collider, Collider>, bool>();
        internal static HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();

        internal static Tuple<Collider, Collider> Key(Collider a, Collider b) { return a.id < b.id ? Tuple.Create(a, b) : Tuple.Create(b, a); }

        internal static IEnumerable<Collider> Colliders()
        {
            return Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled);
        }

        internal static IEnumerable<Collider> Solid() { return Colliders().Where(c => !c.isTrigger); }

        internal static bool Overlaps(Vector3 min, Vector3 max, Collider c)
        {
            if (c.Radius < 0)
            {
                Vector3 cmin = c.Min, cmax = c.Max;
                return min.x < cmax.x && max.x > cmin.x && min.y < cmax.y && max.y > cmin.y && min.z < cmax.z && max.z > cmin.z;
            }
            Vector3 p = c.Center;
            Vector3 q = new Vector3(Math.Max(min.x, Math.Min(p.x, max.x)), Math.Max(min.y, Math.Min(p.y, max.y)), Math.Max(min.z, Math.Min(p.z, max.z)));
            return (q - p).magnitude < c.Radius;
        }

        internal static bool Overlap(Collider a, Collider b)
        {
            if (a.Radius >= 0 && b.Radius >= 0) return (a.Center - b.Center).magnitude < a.Radius + b.Radius;
            return a.Radius >= 0 ? Overlaps(b.Min, b.Max, a) : Overlaps(a.Min, a.Max, b);
        }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
        }

        // The nearest solid collider along the ray, not counting one that the ray starts inside.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            // Triggers are never hit because only Solid colliders are searched, while Unity's
            // raycast hits triggers by default; there is also no layer mask.
            hit = new RaycastHit();
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (Collider c in Solid())
            {
                float t;
                Vector3 n;
                if (Cast(c, origin, d, out t, out n) && t <= maxDistance && (!found || t < hit.distance))
                {
                    hit = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
                    found = true;
                }
            }
            return found;
        }

        static bool Cast(Collider c, Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            t = 0;
            n = Vector3.zero;
            if (c.Radius >= 0)
            {
                Vector3 oc = o - c.Center;
                float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - c.Radius * c.Radius, disc = b * b - cc;
                if (cc <= 0 || disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                n = (o + d * t - c.Center).normalized;
                return t >= 0;
            }
            float[] min = { c.Min.x, c.Min.y, c.Min.z }, max = { c.Max.x, c.Max.y, c.Max.z }, org = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (org[i] < min[i] || org[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - org[i]) / dir[i], t2 = (max[i] - org[i]) / dir[i];
                if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0) return false;
            float[] normal = new float[3];
            normal[axis] = dir[axis] > 0 ? -1 : 1;
            n = new Vector3(normal[0], normal[1], normal[2]);
            t = near;
            return true;
        }

        static bool Body(Collider c) { return c.GetComponent<Rigidbody>() != null || c is CharacterController; }
        static bool Moving(Collider c) { Rigidbody rb = c.GetComponent<Rigidbody>(); return rb != null && !rb.isKinematic; }

        // Moves the bodies, then sends the messages of the overlaps that began or ended this frame.
        internal static void Step()
        {
            List<Collider> all = Colliders().ToList();
            foreach (Rigidbody rb in all.Select(c => c.GetComponent<Rigidbody>()).Where(r => r != null).Distinct().ToList())
                rb.Step(all);
            Dictionary<Tuple<Collider, Collider>, bool> now = new Dictionary<Tuple<Collider, Collider>, bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Tuple<Collider, Collider> key = Key(a, b);
                    if (a.gameObject != b.gameObject && (Body(a) || Body(b)) && !ignored.Contains(key) && Overlap(a, b))
                        now[key] = a.isTrigger || b.isTrigger;
                }
            Dictionary<Tuple<Collider, Collider>, bool> before = pairs;
            pairs = now;
            foreach (KeyValuePair<Tuple<Collider, Collider>, bool> p in now.Where(p => !before.ContainsKey(p.Key)).ToList())
            {
                Collider a = p.Key.Item1, b = p.Key.Item2;
                if (p.Value)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else if (Moving(a) || Moving(b))
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                    Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                }
            }
            // Only pairs recorded as triggers get an exit message, so OnCollisionExit is never
            // sent, and unlike Unity no Stay message of either kind is sent.
            foreach (KeyValuePair<Tuple<Collider, Collider>, bool> p in before.Where(p => p.Value && !now.ContainsKey(p.Key)).ToList())
            {
                Collider a = p.Key.Item1, b = p.Key.Item2;
                if (all.Contains(a) && all.Contains(b))
                {
                    Engine.Send(a.gameObject, "OnTriggerExit", b);
                    Engine.Send(b.gameObject, "OnTriggerExit", a);
                }
            }
        }
    }
}
