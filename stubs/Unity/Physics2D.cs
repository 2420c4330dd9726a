// Stand-in for Unity's 2D physics, plainly: axis-aligned boxes, gravity on Dynamic bodies, solid
// boxes stopping them, trigger messages for overlaps, and OverlapBox.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        [SerializeField] private RigidbodyType2D m_BodyType;

        public float gravityScale = 1f;

        public Vector2 linearVelocity { get; set; }

        public float linearVelocityX
        {
            get => linearVelocity.x;
            set => linearVelocity = new Vector2(value, linearVelocity.y);
        }

        public float linearVelocityY
        {
            get => linearVelocity.y;
            set => linearVelocity = new Vector2(linearVelocity.x, value);
        }

        /// <summary>
        /// A Static body stops.
        /// </summary>
        public RigidbodyType2D bodyType
        {
            get => m_BodyType;
            set
            {
                m_BodyType = value;
                if (value == RigidbodyType2D.Static) linearVelocity = Vector2.zero;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>
        /// Rotation is ignored in this stub's bounds, unlike Unity, whose bounds enclose the
        /// rotated shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);

        /// <summary>
        /// Only the collider's own object is searched in this stub, unlike Unity, where a collider
        /// also uses a Rigidbody2D on a parent object.
        /// </summary>
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
            }
        }
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        static Physics2D()
        {
            Engine.ResetAll += () => s_Touching.Clear();
        }

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        /// <summary>
        /// The first enabled collider on an active object of the mask whose box overlaps the given one.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = -1)
        {
            var box = new Bounds(point, size);
            // The angle argument is ignored in this stub, unlike Unity, which rotates the queried
            // box by it.
            return ActiveColliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlaps(box, c.bounds));
        }

        private static List<Collider2D> ActiveColliders()
            => Engine.LiveComponents<Collider2D>().Where(c => c.enabled && !c.m_Destroyed).ToList();

        private static bool Overlaps(Bounds a, Bounds b)
            => a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> colliders = ActiveColliders();
            foreach (Rigidbody2D body in Engine.LiveComponents<Rigidbody2D>().ToList())
            {
                if (body.m_Destroyed || body.bodyType == RigidbodyType2D.Static) continue;
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.linearVelocity += gravity * (body.gravityScale * dt);
                }
                List<Collider2D> own = colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger).ToList();
                List<Collider2D> solids = body.bodyType == RigidbodyType2D.Dynamic
                    ? colliders.Where(c => c.gameObject != body.gameObject && !c.isTrigger).ToList()
                    : new List<Collider2D>();
                MoveAxis(body, own, solids, true, body.linearVelocity.x * dt);
                MoveAxis(body, own, solids, false, body.linearVelocity.y * dt);
            }
            // Solid contacts send no OnCollisionEnter2D, Stay or Exit messages in this stub,
            // unlike Unity, which sends them to both objects.
            SendTriggers(ActiveColliders());
        }

        /// <summary>
        /// Moves along one axis, then pushes the body back out of any solid box it entered.
        /// </summary>
        private static void MoveAxis(Rigidbody2D body, List<Collider2D> own, List<Collider2D> solids, bool horizontal, float delta)
        {
            if (delta == 0f) return;
            Transform t = body.transform;
            t.position += horizontal ? new Vector3(delta, 0f, 0f) : new Vector3(0f, delta, 0f);
            float push = 0f;
            foreach (Collider2D mine in own)
            {
                Bounds b = mine.bounds;
                foreach (Collider2D solid in solids)
                {
                    Bounds s = solid.bounds;
                    if (!Overlaps(b, s)) continue;
                    float needed = horizontal
                        ? (delta > 0f ? s.min.x - b.max.x : s.max.x - b.min.x)
                        : (delta > 0f ? s.min.y - b.max.y : s.max.y - b.min.y);
                    if (Math.Abs(needed) > Math.Abs(push)) push = needed;
                }
            }
            if (push == 0f) return;
            t.position += horizontal ? new Vector3(push, 0f, 0f) : new Vector3(0f, push, 0f);
            body.linearVelocity = horizontal ? new Vector2(0f, body.linearVelocity.y) : new Vector2(body.linearVelocity.x, 0f);
        }

        /// <summary>
        /// Enter, Stay and Exit go to the scripts on both objects of an overlap that has a trigger and
        /// a Rigidbody2D on one of its objects.
        /// </summary>
        private static void SendTriggers(List<Collider2D> colliders)
        {
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (Overlaps(a.bounds, b.bounds)) touching.Add((a, b));
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                string message = s_Touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Notify(a, b, message);
            }
            foreach ((Collider2D a, Collider2D b) in s_Touching.Where(pair => !touching.Contains(pair)).ToList())
            {
                if (!a.m_Destroyed && !b.m_Destroyed) Notify(a, b, "OnTriggerExit2D");
            }
            s_Touching = touching;
        }

        private static void Notify(Collider2D a, Collider2D b, string message)
        {
            if (a.m_Destroyed || b.m_Destroyed) return;
            Engine.SendToObject(a.gameObject, message, b);
            if (!b.m_Destroyed && !a.m_Destroyed) Engine.SendToObject(b.gameObject, message, a);
        }
    }
}
