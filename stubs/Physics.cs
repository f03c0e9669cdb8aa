// Stand-in for the Unity engine: plain physics written from what the game scripts call.
// Colliders are upright capsules (a sphere is a capsule of no height); a flat floor lies at y = 0
// for character controllers; rigidbodies move by their velocity, with no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A shape that takes part in overlaps, triggers and collisions.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual float Radius
        {
            get { return 0.5f; }
        }

        internal virtual float HalfSegment
        {
            get { return 0f; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        /// <summary>
        /// The point of the collider's core segment nearest to a point.
        /// </summary>
        internal Vector3 CorePoint(Vector3 point)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x, Mathf.Clamp(point.y, c.y - HalfSegment, c.y + HalfSegment), c.z);
        }

        internal float DistanceTo(Vector3 point)
        {
            return Vector3.Distance(CorePoint(point), point) - Radius;
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 core = CorePoint(position);
            Vector3 offset = position - core;
            return offset.magnitude <= Radius ? position : core + offset.normalized * Radius;
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            float gap = Mathf.Max(0f, Mathf.Abs(a.y - b.y) - HalfSegment - other.HalfSegment);
            float flat = new Vector3(a.x - b.x, 0f, a.z - b.z).magnitude;
            return flat * flat + gap * gap < (Radius + other.Radius) * (Radius + other.Radius);
        }
    }

    /// <summary>
    /// A sphere collider.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get { return radius; }
        }
    }

    /// <summary>
    /// An upright capsule moved by Move, standing on the floor at y = 0.
    /// </summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }

        internal override float Radius
        {
            get { return radius; }
        }

        internal override float HalfSegment
        {
            get { return Mathf.Max(0f, height / 2f - radius); }
        }

        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Vector3 end = start + motion;
            float standing = height / 2f;
            isGrounded = end.y <= standing + 0.001f;
            if (isGrounded)
                end.y = standing;
            transform.position = end;
            velocity = Time.deltaTime > 0f ? (end - start) / Time.deltaTime : Vector3.zero;
        }
    }

    /// <summary>
    /// A body moved by its velocity each physics step.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>
        /// Pushes the body away from the blast, less with distance, nothing past the radius.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float share = 1f - away.magnitude / explosionRadius;
            if (share > 0f)
                velocity += away.normalized * (explosionForce * share);
        }
    }

    /// <summary>
    /// A 2D body in the XY plane.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 position
        {
            get { return transform.position; }
        }

        public void MovePosition(Vector2 position)
        {
            transform.position = position;
        }
    }

    /// <summary>
    /// What a collision message carries: the other collider.
    /// </summary>
    public class Collision
    {
        public Collider collider;
    }

    /// <summary>
    /// A ray with a normalized direction.
    /// </summary>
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

    /// <summary>
    /// Where a cast hit.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
    }

    /// <summary>
    /// Scene queries and the physics step.
    /// </summary>
    public static class Physics
    {
        public const int AllLayers = -1;

        private static List<Collider> Colliders()
        {
            return Object.FindObjectsOfType<Collider>().ToList();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders().Where(c => c.DistanceTo(position) < radius).ToArray();
        }

        /// <summary>
        /// Sweeps a sphere along the ray; colliders it already overlaps at the start are not hit.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            List<Collider> candidates = Colliders().Where(c => c.DistanceTo(ray.origin) >= radius).ToList();
            const float step = 0.01f;
            for (float travelled = 0f; travelled <= maxDistance; travelled += step)
            {
                Vector3 sphere = ray.origin + ray.direction * travelled;
                Collider hit = candidates.FirstOrDefault(c => c.DistanceTo(sphere) < radius);
                if (hit != null)
                {
                    hitInfo.point = hit.ClosestPoint(sphere);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves the rigidbodies, then sends OnTriggerEnter or OnCollisionEnter for each pair that
        /// starts to overlap where one side moves by a Rigidbody or a CharacterController.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                body.transform.position += body.velocity * deltaTime;

            List<Collider> colliders = Colliders();
            HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
            List<Tuple<Collider, Collider>> entered = new List<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(Moves(a) || Moves(b)) || !a.Overlaps(b))
                        continue;
                    Tuple<Collider, Collider> pair = Tuple.Create(a, b);
                    touching.Add(pair);
                    if (!Host.Contacts.Contains(pair))
                        entered.Add(pair);
                }
            }
            Host.Contacts = touching;

            foreach (Tuple<Collider, Collider> pair in entered)
            {
                Collider a = pair.Item1, b = pair.Item2;
                if (a.isTrigger || b.isTrigger)
                {
                    Host.SendToObject(a.gameObject, "OnTriggerEnter", b);
                    Host.SendToObject(b.gameObject, "OnTriggerEnter", a);
                }
                else if (a.attachedRigidbody != null || b.attachedRigidbody != null)
                {
                    Collision toA = new Collision();
                    toA.collider = b;
                    Collision toB = new Collision();
                    toB.collider = a;
                    Host.SendToObject(a.gameObject, "OnCollisionEnter", toA);
                    Host.SendToObject(b.gameObject, "OnCollisionEnter", toB);
                }
            }
        }

        private static bool Moves(Collider collider)
        {
            return collider.attachedRigidbody != null || collider.GetComponent<CharacterController>() != null;
        }
    }
}
