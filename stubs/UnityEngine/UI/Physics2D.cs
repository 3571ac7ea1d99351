// A plain stand-in for Unity's 2D physics: bodies fall and move by their velocity, colliders are circles and
// axis-aligned boxes in world coordinates, and two colliders that start to overlap get OnCollisionEnter2D.
// One collision response, for the belt: a dynamic body that comes down onto the top of a static box (not a
// trigger) is set on that top, its downward speed dropped, its sideways speed kept. Nothing else responds:
// no friction, no bounce, no side contacts; the press's jaws are triggers, the saws' teeth circles, and the
// game splits its cars by height and by OverlapCircleAll, not by resting them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        private Vector2 _mForce;

        internal bool IsDynamic { get { return !isKinematic; } }

        public void AddForce(Vector2 force)
        {
            _mForce += force;
        }

        /// <summary>
        /// One step: a dynamic body gets gravity and the forces added since the last step; every
        /// body (kinematic ones too, as in Unity) moves by its velocity.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                velocity += (Physics2D.gravity * gravityScale + _mForce) * dt;
            }
            _mForce = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        /// <summary>
        /// The Rigidbody2D on this object or the nearest parent holding one (null for a static collider).
        /// </summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetExisting<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        // the world centre and the scale of the parent chain, taken once per query or step (rotation is ignored)
        internal Vector2 _mCenter, _mScale;

        internal void Refresh()
        {
            Vector3 s = Vector3.one;
            for (Transform t = transform; t != null; t = t.parent)
                s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, 1f);
            _mScale = new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y));
            Vector3 p = transform.position;
            _mCenter = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
        }

        /// <summary>
        /// The distance from the point to this shape (0 inside).
        /// </summary>
        internal abstract float Distance(Vector2 point);

        /// <summary>
        /// Half the shape's height in the world: from its centre down to its bottom.
        /// </summary>
        internal abstract float HalfHeight { get; }

        internal abstract bool Overlaps(Collider2D other);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        private float WorldRadius { get { return radius * Mathf.Max(_mScale.x, _mScale.y); } }

        internal override float HalfHeight { get { return WorldRadius; } }

        internal override float Distance(Vector2 point)
        {
            return Mathf.Max(0f, (point - _mCenter).magnitude - WorldRadius);
        }

        internal override bool Overlaps(Collider2D other)
        {
            return other.Distance(_mCenter) <= WorldRadius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 WorldHalf { get { return new Vector2(size.x * _mScale.x * 0.5f, size.y * _mScale.y * 0.5f); } }

        internal override float HalfHeight { get { return WorldHalf.y; } }

        internal override float Distance(Vector2 point)
        {
            Vector2 h = WorldHalf;
            float dx = Mathf.Max(0f, Mathf.Abs(point.x - _mCenter.x) - h.x);
            float dy = Mathf.Max(0f, Mathf.Abs(point.y - _mCenter.y) - h.y);
            return new Vector2(dx, dy).magnitude;
        }

        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D box)) return other.Overlaps(this);
            Vector2 h = WorldHalf, oh = box.WorldHalf;
            return Mathf.Abs(_mCenter.x - box._mCenter.x) <= h.x + oh.x && Mathf.Abs(_mCenter.y - box._mCenter.y) <= h.y + oh.y;
        }
    }

    /// <summary>
    /// What OnCollisionEnter2D receives: `collider` is the other one.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; }
        internal Collision2D(Collider2D other)
        {
            collider = other;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        /// <summary>
        /// The pairs that overlapped at the end of the last step (a pair is new when it is not in here).
        /// </summary>
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D col in LiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) != 0 && col.Distance(point) <= radius) found.Add(col);
            }
            return found.ToArray();
        }

        /// <summary>
        /// The collider under a world point nearest the camera (smallest z), or null.
        /// </summary>
        internal static Collider2D TopmostAt(Vector2 point)
        {
            Collider2D top = null;
            foreach (Collider2D col in LiveColliders())
            {
                if (col.Distance(point) <= 0f && (top == null || col.transform.position.z < top.transform.position.z)) top = col;
            }
            return top;
        }

        /// <summary>
        /// Called by the player loop after the behaviours' FixedUpdate: moves the bodies, then sends
        /// OnCollisionEnter2D for each pair that started to overlap.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Integrate(dt);

            Collider2D[] cols = LiveColliders();
            Rigidbody2D[] bodies = System.Array.ConvertAll(cols, c => c.attachedRigidbody);
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Length; i++)
            {
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Rigidbody2D a = bodies[i], b = bodies[j];
                    bool oneMoves = (a != null && a.IsDynamic) || (b != null && b.IsDynamic);
                    if (!oneMoves || a == b || !cols[i].Overlaps(cols[j])) continue;
                    LandOnTop(cols[i], a, cols[j], b);
                    LandOnTop(cols[j], b, cols[i], a);
                    var pair = (cols[i], cols[j]);
                    touching.Add(pair);
                    if (!_touching.Contains(pair) && !_touching.Contains((cols[j], cols[i]))) entered.Add(pair);
                }
            }
            _touching = touching;

            foreach (var (a, b) in entered)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        /// <summary>
        /// The one response: a dynamic body whose collider, centred above the top of a static box and
        /// within its width, comes down into it is set on that top and loses its downward speed.
        /// </summary>
        private static void LandOnTop(Collider2D col, Rigidbody2D body, Collider2D other, Rigidbody2D otherBody)
        {
            if (body == null || !body.IsDynamic || otherBody != null || !(other is BoxCollider2D box) || box.isTrigger) return;
            float top = box._mCenter.y + box.HalfHeight;
            if (body.velocity.y >= 0 || col._mCenter.y <= top || Mathf.Abs(col._mCenter.x - box._mCenter.x) > box.WorldHalf.x) return;
            body.transform.position += Vector3.up * (top + col.HalfHeight - col._mCenter.y);
            body.velocity = new Vector2(body.velocity.x, 0f);
            col.Refresh();
        }

        /// <summary>
        /// As Unity: to the collider's object and to its body's object.
        /// </summary>
        private static void Enter(Collider2D self, Collider2D other)
        {
            object arg = new Collision2D(other);
            self.gameObject.SendMessage("OnCollisionEnter2D", arg);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage("OnCollisionEnter2D", arg);
        }

        /// <summary>
        /// The enabled colliders of active objects in the scene, their shapes taken now.
        /// </summary>
        private static Collider2D[] LiveColliders()
        {
            Collider2D[] cols = Object.FindObjectsOfType<Collider2D>();
            foreach (Collider2D col in cols) col.Refresh();
            return cols;
        }
    }
}
