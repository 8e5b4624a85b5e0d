// Stand-in for Unity's physics engine, plain: gravity on non-kinematic bodies in the fixed step,
// AddForce by ForceMode, axis-aligned box colliders; a new contact between a moving body and another
// collider sends OnCollisionEnter to both and stops the moving body. No rotation is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// Lacks Unity's combined FreezePosition, FreezeRotation and FreezeAll members; the single
        /// flags carry the same values as in Unity.
        /// </summary>
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) { return; }
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
    }

    /// <summary>A box collider: size and center in the object's local space, scaled, not rotated.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public Bounds bounds
        {
            get { return new Bounds(transform.position + center, Vector3.Scale(size, Scale(transform))); }
        }
        static Vector3 Scale(Transform t)
        {
            Vector3 s = t.localScale;
            for (Transform p = t.parent; p != null; p = p.parent) { s = Vector3.Scale(s, p.localScale); }
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
    }

    /// <summary>
    /// Holds only a point, unlike Unity's ContactPoint, which also gives the normal and both
    /// colliders; Step sets this point to the midpoint of the two bounds' centres, not a point on
    /// the touching surfaces.
    /// </summary>
    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public GameObject gameObject;
        public Rigidbody rigidbody;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
        public Vector3 impactForceSum;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<Tuple<Collider, Collider>> sContacts = new HashSet<Tuple<Collider, Collider>>();

        static IEnumerable<Collider> Colliders()
        {
            return Engine.SceneObjects().Where(g => g.mActive).SelectMany(g => g.mComponents.OfType<Collider>()).Where(c => c.enabled && !c.mDestroyed);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }

        internal static void Step(float dt)
        {
            var now = new HashSet<Tuple<Collider, Collider>>();
            Collider[] all = Colliders().ToArray();
            foreach (Rigidbody body in Engine.SceneObjects().Where(g => g.mActive).SelectMany(g => g.mComponents.OfType<Rigidbody>()).ToArray())
            {
                if (body.mDestroyed || body.isKinematic || !body.gameObject.mActive) { continue; }
                if (body.useGravity) { body.velocity += gravity * dt; }
                RigidbodyConstraints c = body.constraints;
                if ((c & RigidbodyConstraints.FreezePositionX) != 0) { body.velocity.x = 0; }
                if ((c & RigidbodyConstraints.FreezePositionY) != 0) { body.velocity.y = 0; }
                if ((c & RigidbodyConstraints.FreezePositionZ) != 0) { body.velocity.z = 0; }
                Vector3 move = body.velocity * dt;
                Collider[] own = body.gameObject.GetComponentsInChildren<Collider>().Where(x => x.enabled).ToArray();
                var hits = new List<Tuple<Collider, Collider>>();
                foreach (Collider mine in own)
                {
                    Bounds moved = mine.bounds;
                    moved.center += move;
                    foreach (Collider other in all)
                    {
                        if (!own.Contains(other) && !other.mDestroyed && moved.Intersects(other.bounds)) { hits.Add(Tuple.Create(mine, other)); }
                    }
                }
                Vector3 velocity = body.velocity;
                // A collider it already overlaps (moved into it, or placed in it) does not block; one it
                // would move into stops it where it touches.
                Func<float, bool> blocks = f => hits.Any(h =>
                {
                    Bounds at = h.Item1.bounds;
                    at.center += move * f;
                    return !h.Item1.bounds.Intersects(h.Item2.bounds) && at.Intersects(h.Item2.bounds);
                });
                float free = 1;
                if (blocks(1))
                {
                    float lo = 0;
                    for (int i = 0; i < 10; i++) { float mid = (lo + free) / 2; if (blocks(mid)) { free = mid; } else { lo = mid; } }
                    free = lo;
                    body.velocity = Vector3.zero;
                }
                body.transform.position += move * free;
                foreach (var hit in hits)
                {
                    var key = Key(hit.Item1, hit.Item2);
                    now.Add(key);
                    if (sContacts.Contains(key)) { continue; }
                    sContacts.Add(key);
                    Rigidbody otherBody = hit.Item2.gameObject.rigidbody;
                    Vector3 relative = velocity - (otherBody != null ? otherBody.velocity : Vector3.zero);
                    Vector3 point = (hit.Item1.bounds.center + hit.Item2.bounds.center) / 2;
                    var contacts = new[] { new ContactPoint { point = point } };
                    Send(body.gameObject, new Collision { gameObject = hit.Item2.gameObject, rigidbody = otherBody, contacts = contacts, relativeVelocity = relative, impactForceSum = relative * body.mass });
                    Send(hit.Item2.gameObject, new Collision { gameObject = body.gameObject, rigidbody = body, contacts = contacts, relativeVelocity = -relative, impactForceSum = relative * body.mass });
                }
            }
            sContacts = now;
        }

        static Tuple<Collider, Collider> Key(Collider a, Collider b)
        {
            return a.GetHashCode() < b.GetHashCode() ? Tuple.Create(a, b) : Tuple.Create(b, a);
        }

        static void Send(GameObject go, Collision collision)
        {
            if (go.mDestroyed || !go.mActive) { return; }
            foreach (Component c in go.mComponents.ToArray())
            {
                var mb = c as MonoBehaviour;
                // Only OnCollisionEnter is sent, unlike Unity, which also sends OnCollisionStay
                // while a contact lasts and OnCollisionExit when it ends.
                if (mb != null && mb.mAwoken && !mb.mDestroyed) { Engine.Call(mb, "OnCollisionEnter", true, collision); }
            }
        }
    }
}
