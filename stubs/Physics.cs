// Stand-in for the Unity engine's physics, kept plain: rigidbodies move by their velocity (with
// gravity and AddForce) after each FixedUpdate, overlapping sphere colliders send trigger and
// collision messages, Physics.Raycast tests rays against spheres, and LayerMask names layers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        Vector3 velocityChange;

        /// <summary>
        /// The force changes the velocity at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float dt = Time.fixedDeltaTime;
            velocityChange += mode switch
            {
                ForceMode.Force => force / mass * dt,
                ForceMode.Acceleration => force * dt,
                ForceMode.Impulse => force / mass,
                _ => force,
            };
        }

        internal void Move()
        {
            if (isKinematic)
            {
                velocityChange = Vector3.zero;
                return;
            }
            velocity += velocityChange + (useGravity ? Physics.gravity * Time.fixedDeltaTime : Vector3.zero);
            velocityChange = Vector3.zero;
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal Vector3 WorldCenter => transform.position;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
        };

        /// <summary>
        /// Unity's built-in layers keep their numbers; any other name gets the next free user layer.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name is appended and gets a new index, so this never yields -1. Unity's
            // NameToLayer returns -1 for any name not set up as a layer.
            if (!names.Contains(layerName))
            {
                names.Add(layerName);
            }
            return names.IndexOf(layerName);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        static List<SphereCollider> Colliders() => World.AllObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<SphereCollider>()).Where(c => c.enabled).ToList();

        internal static void Step()
        {
            foreach (Rigidbody rb in World.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                rb.Move();
            }

            var now = new HashSet<(SphereCollider, SphereCollider)>();
            List<SphereCollider> all = Colliders();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j])
                    {
                        continue;
                    }
                    SphereCollider a = all[i], b = all[j];
                    if (Vector3.Distance(a.WorldCenter, b.WorldCenter) > a.WorldRadius + b.WorldRadius)
                    {
                        continue;
                    }
                    var pair = touching.Contains((b, a)) ? (b, a) : (a, b);
                    now.Add(pair);
                    bool entered = !touching.Contains(pair);
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (entered)
                        {
                            Tell(a, "OnTriggerEnter", b);
                            Tell(b, "OnTriggerEnter", a);
                        }
                        Tell(a, "OnTriggerStay", b);
                        Tell(b, "OnTriggerStay", a);
                    }
                    else if (entered)
                    {
                        // Only messages are sent. Positions and velocities are left as they are,
                        // so the two bodies pass through each other, unlike Unity's solver, which
                        // pushes them apart.
                        Tell(a, "OnCollisionEnter", Contact(a, b));
                        Tell(b, "OnCollisionEnter", Contact(b, a));
                    }
                }
            }
            // Pairs that have separated simply drop out of the set here. Unlike Unity, this stub
            // never sends OnTriggerExit, OnCollisionStay or OnCollisionExit.
            touching = now;
        }

        /// <summary>
        /// What self sees: the other collider, the point on its surface and the normal toward self.
        /// </summary>
        static Collision Contact(SphereCollider self, SphereCollider other)
        {
            Vector3 normal = (self.WorldCenter - other.WorldCenter).normalized;
            var point = new ContactPoint { normal = normal, point = other.WorldCenter + normal * other.WorldRadius };
            return new Collision { collider = other, contacts = new[] { point } };
        }

        static void Tell(Collider self, string message, object arg)
        {
            if (!self.alive || !self.gameObject.activeInHierarchy)
            {
                return;
            }
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject)
            {
                targets.Add(rb.gameObject);
            }
            foreach (MonoBehaviour mb in targets.SelectMany(t => t.components.OfType<MonoBehaviour>()).ToList())
            {
                World.Send(mb, message, arg);
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool hit = false;
            foreach (SphereCollider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 oc = ray.origin - c.WorldCenter;
                float b = Vector3.Dot(oc, ray.direction);
                float disc = b * b - (oc.sqrMagnitude - c.WorldRadius * c.WorldRadius);
                if (disc < 0)
                {
                    continue;
                }
                float t = -b - (float)System.Math.Sqrt(disc);
                if (t >= 0 && t <= maxDistance && (!hit || t < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
                }
            }
            return hit;
        }
    }
}
