// Stand-in for the Unity engine's 2D physics (Unity can't be had here): bodies with gravity and
// forces, boxes that push a moving body out the shortest way, friction on a box a body rests on, and
// the collision and trigger messages, enough for the game's play to run from the scripts' own rules.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        internal Vector2 force;

        /// <summary>Unity's default force mode: the force acts over one fixed step on a mass of 1.</summary>
        public void AddForce(Vector2 f) { force += f; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds { get { return Box(transform, size); } }

        internal static Bounds Box(Transform t, Vector2 size)
        {
            Vector3 scaled = Vector3.Scale(t.lossyScale, size);
            return new Bounds(t.position, new Vector3(Math.Abs(scaled.x), Math.Abs(scaled.y), 0));
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    public class Renderer : Component
    {
        /// <summary>The art's size before scaling, set by the scene.</summary>
        public Vector2 size = Vector2.one;
        public Bounds bounds { get { return BoxCollider2D.Box(transform, size); } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) { integers[name] = value; }
        public int GetInteger(string name) { int value; integers.TryGetValue(name, out value); return value; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();
        static HashSet<Tuple<Collider2D, Collider2D>> triggers = new HashSet<Tuple<Collider2D, Collider2D>>();
        const float touch = 0.01f;
        const float friction = 0.4f;

        static bool Live(Component c)
        {
            return !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
        }

        /// <summary>One fixed step, run by the player loop after the scripts' FixedUpdate.</summary>
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> colliders = Engine.objects.SelectMany(o => o.components).OfType<Collider2D>().Where(Live).ToList();
            var touching = new HashSet<Tuple<Collider2D, Collider2D>>();
            var overlapping = new HashSet<Tuple<Collider2D, Collider2D>>();
            foreach (Rigidbody2D body in Engine.objects.SelectMany(o => o.components).OfType<Rigidbody2D>().Where(Live).ToList())
            {
                body.velocity += (gravity * body.gravityScale + body.force) * dt;
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * dt);
                bool heldUp = false;
                foreach (Collider2D own in colliders.Where(c => c.gameObject == body.gameObject))
                    foreach (Collider2D other in colliders.Where(c => c.gameObject != body.gameObject))
                    {
                        if (own.isTrigger || other.isTrigger)
                        {
                            if (Overlap(own.bounds, other.bounds) > 0) overlapping.Add(Pair(own, other));
                            continue;
                        }
                        heldUp |= PushOut(body, own.bounds, other.bounds);
                        if (Overlap(own.bounds, other.bounds) > -touch) touching.Add(Pair(own, other));
                    }
                // Friction takes the sideways speed of a body held up by a box, down to rest and no further.
                float loss = friction * Math.Abs(gravity.y) * body.gravityScale * dt;
                if (heldUp) body.velocity.x = Math.Sign(body.velocity.x) * Math.Max(0, Math.Abs(body.velocity.x) - loss);
            }
            foreach (var pair in touching.Except(contacts).ToList())
            {
                Engine.SendMessage(pair.Item1.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = pair.Item2.gameObject, collider = pair.Item2 });
                Engine.SendMessage(pair.Item2.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = pair.Item1.gameObject, collider = pair.Item1 });
            }
            foreach (var pair in overlapping.Except(triggers).ToList()) Send("OnTriggerEnter2D", pair);
            foreach (var pair in triggers.Except(overlapping).Where(p => Live(p.Item1) && Live(p.Item2)).ToList()) Send("OnTriggerExit2D", pair);
            contacts = touching;
            triggers = overlapping;
        }

        static void Send(string message, Tuple<Collider2D, Collider2D> pair)
        {
            Engine.SendMessage(pair.Item1.gameObject, message, pair.Item2);
            Engine.SendMessage(pair.Item2.gameObject, message, pair.Item1);
        }

        static Tuple<Collider2D, Collider2D> Pair(Collider2D a, Collider2D b)
        {
            return a.GetHashCode() < b.GetHashCode() ? Tuple.Create(a, b) : Tuple.Create(b, a);
        }

        // The smaller of the two axes' overlaps: above 0 the boxes overlap, at 0 they touch.
        static float Overlap(Bounds a, Bounds b)
        {
            return Math.Min(a.extents.x + b.extents.x - Math.Abs(a.center.x - b.center.x), a.extents.y + b.extents.y - Math.Abs(a.center.y - b.center.y));
        }

        // Moves the body out of the other box the shortest way; it loses its velocity into the box.
        // Says whether the box holds the body up.
        static bool PushOut(Rigidbody2D body, Bounds own, Bounds other)
        {
            float ox = own.extents.x + other.extents.x - Math.Abs(own.center.x - other.center.x);
            float oy = own.extents.y + other.extents.y - Math.Abs(own.center.y - other.center.y);
            if (ox <= 0 || oy <= 0) return false;
            Vector3 pos = body.transform.position;
            bool heldUp = false;
            if (ox < oy)
            {
                float dir = own.center.x < other.center.x ? -1 : 1;
                pos.x += dir * ox;
                if (body.velocity.x * dir < 0) body.velocity.x = 0;
            }
            else
            {
                float dir = own.center.y < other.center.y ? -1 : 1;
                pos.y += dir * oy;
                if (body.velocity.y * dir < 0) body.velocity.y = 0;
                heldUp = dir > 0;
            }
            body.transform.position = pos;
            return heldUp;
        }
    }
}
