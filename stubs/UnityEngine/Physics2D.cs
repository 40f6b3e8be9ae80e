// Stand-in for the Unity engine's 2D physics, with no solver: box colliders (turned with their
// object), trigger enters, gravity held by solid colliders, a motor-driven hinge and a point raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Center { get { return transform.position + Transform.Turn(offset, transform.rotation.z); } }

        internal Vector2[] Axes
        {
            get
            {
                double r = transform.rotation.z * Math.PI / 180.0;
                return new[] { new Vector2((float)Math.Cos(r), (float)Math.Sin(r)), new Vector2((float)-Math.Sin(r), (float)Math.Cos(r)) };
            }
        }

        float Reach(Vector2 axis)
        {
            Vector2[] a = Axes;
            return size.x / 2 * Math.Abs(Dot(a[0], axis)) + size.y / 2 * Math.Abs(Dot(a[1], axis));
        }

        internal static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 d = other.Center - Center;
            return Axes.Concat(other.Axes).All(axis => Math.Abs(Dot(d, axis)) < Reach(axis) + other.Reach(axis));
        }

        internal bool Holds(Vector2 point)
        {
            Vector2 d = point - Center;
            Vector2[] a = Axes;
            return Math.Abs(Dot(d, a[0])) <= size.x / 2 && Math.Abs(Dot(d, a[1])) <= size.y / 2;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        public void AddForce(Vector2 force) { velocity = velocity + force * (Time.deltaTime / mass); }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
    }

    /// <summary>
    /// The pivot is the anchor in the body's local space. While the motor is on, the body turns
    /// about it at motor.motorSpeed degrees a second; jointAngle is negative when turned
    /// counter-clockwise.
    /// </summary>
    public class HingeJoint2D : Behaviour
    {
        public Vector2 anchor;
        public bool useMotor;
        public JointMotor2D motor;

        public float jointAngle { get { return -transform.rotation.z; } }

        internal void Turn()
        {
            Vector3 pivot = transform.position + Transform.Turn(anchor, transform.rotation.z);
            float a = transform.rotation.z - motor.motorSpeed * Time.deltaTime;
            transform.rotation = new Quaternion(a);
            transform.position = pivot - Transform.Turn(anchor, a);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<T> Live<T>() where T : Component
        {
            return Object.FindObjectsOfType<T>().Where(c => !(c is Behaviour b) || b.enabled).ToList();
        }

        internal static void Step()
        {
            List<Collider2D> colliders = Live<Collider2D>();
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                Collider2D own = body.GetComponent<Collider2D>();
                // A body overlapping any solid collider just stops, with no gravity, no movement
                // and no push apart; Unity's solver separates them.
                if (own != null && colliders.Any(c => !c.isTrigger && c.gameObject != body.gameObject && own.Overlaps(c)))
                    body.velocity = Vector2.zero;
                else
                {
                    body.velocity = new Vector2(body.velocity.x, body.velocity.y - 9.81f * body.gravityScale * Time.deltaTime);
                    body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.deltaTime);
                }
            }
            foreach (HingeJoint2D joint in Live<HingeJoint2D>())
                if (joint.useMotor) joint.Turn();

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b)) now.Add((a, b));
                }
            var before = touching;
            touching = now;
            // Only newly begun trigger overlaps are reported, with no OnTriggerStay2D or
            // OnTriggerExit2D, both of which Unity also sends.
            foreach (var (a, b) in now.Where(p => !before.Contains(p)))
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (m.Running) m.Send("OnTriggerEnter2D", other);
        }

        /// <summary>
        /// The direction is ignored: the hit is the first live collider containing the origin,
        /// while Unity casts along the direction.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Live<Collider2D>().FirstOrDefault(c => c.Holds(origin)) };
        }
    }
}
