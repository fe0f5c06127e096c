// Stand-in for the Unity engine's physics, holding only the members that the game and its host
// call. It is plain: a flat floor at y = 0, colliders compared by their world axis-aligned boxes
// (a box's size is not turned with its object), no collision response, no friction, no layers
// in the contacts, no mass, no torque and no ray casts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        internal abstract Vector3 Center { get; }
        internal abstract Vector3 Extents { get; }

        internal bool Touches(Collider other)
        {
            Vector3 d = Center - other.Center, e = Extents + other.Extents;
            return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y && Mathf.Abs(d.z) <= e.z;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center => transform.position + transform.rotation * center;
        internal override Vector3 Extents => new Vector3(radius, radius, radius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Vector3 Center => transform.position + transform.rotation * center;
        internal override Vector3 Extents => size / 2f;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 center;

        public bool isGrounded { get; private set; }

        internal override Vector3 Center => transform.position + center;
        internal override Vector3 Extents => new Vector3(radius, height / 2f, radius);

        /// <summary>
        /// Moves the object and stops it at the floor.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            float bottom = position.y + center.y - height / 2f;
            // isGrounded comes only from the floor at y = 0 here; in Unity a controller resting on
            // any collider below it is grounded.
            isGrounded = bottom <= 0f;
            if (isGrounded)
            {
                position.y -= bottom;
            }
            transform.position = position;
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotation = 112
    }

    public enum ForceMode
    {
        VelocityChange = 2
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// VelocityChange, the one mode the game uses, adds to the velocity as it is.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// Gravity is fixed here, whereas Unity's Physics.gravity can be read and set.
        /// </summary>
        private static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                Vector3 d = c.Center - position, e = c.Extents;
                var nearest = new Vector3(System.Math.Max(Mathf.Abs(d.x) - e.x, 0f), System.Math.Max(Mathf.Abs(d.y) - e.y, 0f), System.Math.Max(Mathf.Abs(d.z) - e.z, 0f));
                return nearest.sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        private static List<Collider> Colliders()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        private static bool Moves(Collider c) => c.GetComponent<Rigidbody>() != null || c.GetComponent<CharacterController>() != null;

        /// <summary>
        /// One fixed step: bodies fall and move, then contacts begin, go on and end.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                if (body.useGravity)
                {
                    body.velocity = body.velocity + gravity * Time.fixedDeltaTime;
                }
                Vector3 position = body.transform.position + body.velocity * Time.fixedDeltaTime;
                if (position.y < 0f)
                {
                    position.y = 0f;
                    body.velocity = new Vector3(body.velocity.x, System.Math.Max(body.velocity.y, 0f), body.velocity.z);
                }
                body.transform.position = position;
            }

            List<Collider> colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A CharacterController counts as moving here, so touching a plain collider
                    // sends OnCollision messages, whereas in Unity a controller without a
                    // Rigidbody gets no OnCollision messages.
                    if (a.gameObject == b.gameObject || (a.isTrigger && b.isTrigger) || !(Moves(a) || Moves(b)) || !a.Touches(b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    Contact(a, b, touching.Contains((a, b)) ? "Stay" : "Enter");
                }
            }

            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                Contact(a, b, "Exit");
            }
            touching = now;
        }

        private static void Contact(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (self.gameObject == null || !self.gameObject.activeInHierarchy)
                {
                    continue;
                }
                object argument = trigger ? other : new Collision { collider = other };
                foreach (Behaviour behaviour in self.gameObject.components.OfType<Behaviour>().ToList())
                {
                    Engine.Send(behaviour, message, argument);
                }
            }
        }
    }
}
