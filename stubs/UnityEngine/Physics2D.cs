// Stand-in for the Unity engine (UnityEngine): 2D physics. Rigidbody2D.velocity moves its
// object each step; enabled BoxCollider2D boxes (offset and size scaled by the transform) are
// overlap-tested every frame and OnTriggerEnter2D/Stay2D/Exit2D go to both sides, as the engine
// sends them: to the collider's object and to its rigidbody's object, for pairs where at least
// one collider has a rigidbody and the two do not share it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        /// <summary>
        /// gravityScale and angularVelocity are stored, but Step moves a body only by velocity, so
        /// it neither falls nor turns here as it would in Unity.
        /// </summary>
        public float gravityScale = 1f;
        public bool simulated = true;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 center = transform.TransformPoint(offset);
                // Rotation is ignored because the box is just the scaled size around the offset
                // point, while Unity's bounds enclose the rotated box.
                return new Bounds(center, new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0f));
            }
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            Bounds boundsA = a.bounds, boundsB = b.bounds;
            return boundsA.min.x < boundsB.max.x && boundsA.max.x > boundsB.min.x && boundsA.min.y < boundsB.max.y && boundsA.max.y > boundsB.min.y;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in Engine.LiveComponents<Rigidbody2D>())
            {
                if (rb.simulated && rb.gameObject.activeInHierarchy && rb.velocity != Vector2.zero)
                {
                    rb.transform.position += (Vector3)(rb.velocity * dt);
                }
            }

            var colliders = Engine.LiveComponents<Collider2D>().Where(c => c.isActiveAndEnabled).ToList();
            var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = bodies[a], rb = bodies[b];
                    // isTrigger is never checked, so two solid colliders also get OnTrigger
                    // messages here, while Unity sends trigger messages only when one of the pair
                    // is a trigger.
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if (Overlaps(a, b)) now.Add(a.instanceId < b.instanceId ? (a, b) : (b, a));
                }
            }

            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Notify(pair, "OnTriggerExit2D");
            foreach (var pair in now)
            {
                Notify(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            touching = now;
        }

        static void Notify((Collider2D, Collider2D) pair, string message)
        {
            SendTo(pair.Item1, pair.Item2, message);
            SendTo(pair.Item2, pair.Item1, message);
        }

        static void SendTo(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Engine.Send(mb, message, other);
                }
            }
        }

        internal static void Reset() => touching.Clear();
    }
}
