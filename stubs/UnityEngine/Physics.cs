// Stand-in for the Unity engine: plain box physics. One box collider type serves 2D and 3D alike;
// bodies move by their velocity, are pushed out of boxes that have no body, and contacts send
// OnCollisionEnter2D or OnTriggerEnter2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    /// <summary>An axis-aligned box: size times the transform's scale, centred on its position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Vector2 Min => Center - Half;
        internal Vector2 Max => Center + Half;
        Vector2 Center => transform.position;

        Vector2 Half
        {
            get
            {
                float sx = 1, sy = 1;
                for (Transform t = transform; t != null; t = t.parent)
                {
                    sx *= t.localScale.x;
                    sy *= t.localScale.y;
                }
                return new Vector2(Math.Abs(size.x * sx) / 2, Math.Abs(size.y * sy) / 2);
            }
        }

        internal IBody Body => gameObject.components.OfType<IBody>().FirstOrDefault();

        /// <summary>The boxes overlap or touch.</summary>
        public bool IsTouching(Collider2D other) =>
            Min.x <= other.Max.x + 1e-3f && other.Min.x <= Max.x + 1e-3f && Min.y <= other.Max.y + 1e-3f && other.Min.y <= Max.y + 1e-3f;

        /// <summary>Where along start→end (0..1) the segment first meets the box, or null.</summary>
        internal float? Cross(Vector2 start, Vector2 end)
        {
            float enter = 0, leave = 1;
            float[] from = { start.x, start.y }, delta = { end.x - start.x, end.y - start.y };
            float[] low = { Min.x, Min.y }, high = { Max.x, Max.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (Math.Abs(delta[axis]) < 1e-9f)
                {
                    if (from[axis] < low[axis] || from[axis] > high[axis])
                        return null;
                    continue;
                }
                float t1 = (low[axis] - from[axis]) / delta[axis], t2 = (high[axis] - from[axis]) / delta[axis];
                enter = Math.Max(enter, Math.Min(t1, t2));
                leave = Math.Min(leave, Math.Max(t1, t2));
            }
            return enter <= leave ? enter : (float?)null;
        }
    }

    /// <summary>What the physics step moves: a Rigidbody2D or a Rigidbody.</summary>
    internal interface IBody
    {
        Vector3 Motion { get; set; }
    }

    /// <summary>No gravity of its own: the scripts apply theirs.</summary>
    public class Rigidbody2D : Component, IBody
    {
        public Vector2 velocity;
        public float rotation;
        Vector3 IBody.Motion { get => velocity; set => velocity = value; }
    }

    public class Rigidbody : Component, IBody
    {
        public Vector3 velocity;
        public float mass = 1;
        Vector3 force;
        Vector3 IBody.Motion { get => velocity; set => velocity = value; }

        /// <summary>A force acts over the next physics step; an impulse changes velocity at once.</summary>
        public void AddForce(Vector3 added, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse)
                velocity = velocity + added / mass;
            else
                force = force + added;
        }

        internal void Accelerate()
        {
            velocity = velocity + (force / mass + new Vector3(0, -9.81f, 0)) * Host.Step;
            force = Vector3.zero;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => Array.IndexOf(Host.layers, layerName);

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Physics2D.Linecast(origin, origin + direction.normalized * maxDistance, layerMask);
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Collider2D[] Colliders() =>
            Host.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();

        /// <summary>The nearest box on a layer in the mask that the segment crosses.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Collider2D nearest = null;
            float best = float.MaxValue;
            foreach (Collider2D c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float? at = c.Cross(start, end);
                if (at < best)
                {
                    best = at.Value;
                    nearest = c;
                }
            }
            return new RaycastHit2D { collider = nearest };
        }

        /// <summary>One physics step: move the bodies, push them out of still boxes, send contact messages.</summary>
        internal static void Simulate()
        {
            foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy).ToArray())
                foreach (IBody body in go.components.OfType<IBody>())
                {
                    (body as Rigidbody)?.Accelerate();
                    go.transform.position = go.transform.position + body.Motion * Host.Step;
                }
            Collider2D[] colliders = Colliders();
            foreach (Collider2D moving in colliders.Where(c => c.Body != null && !c.isTrigger))
                foreach (Collider2D still in colliders.Where(c => c.Body == null && !c.isTrigger))
                    PushOut(moving, still);

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.Body != null || b.Body != null) && a.gameObject != b.gameObject && a.IsTouching(b))
                        now.Add((a, b));
                }
            var started = now.Where(pair => !touching.Contains(pair)).ToArray();
            touching.Clear();
            touching.UnionWith(now);
            foreach ((Collider2D a, Collider2D b) in started)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Host.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Host.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Host.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                    Host.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                }
            }
        }

        /// <summary>
        /// Along the shallower axis; velocity into the box on that axis stops. A body standing on a
        /// box also loses sideways speed to friction, 0.4 of the downward speed stopped, so that it
        /// comes to rest once nothing drives it.
        /// </summary>
        static void PushOut(Collider2D moving, Collider2D still)
        {
            float overlapX = Math.Min(moving.Max.x, still.Max.x) - Math.Max(moving.Min.x, still.Min.x);
            float overlapY = Math.Min(moving.Max.y, still.Max.y) - Math.Max(moving.Min.y, still.Min.y);
            if (overlapX <= 0 || overlapY <= 0)
                return;
            Transform t = moving.transform;
            bool alongX = overlapX < overlapY;
            float side = alongX ? Math.Sign(t.position.x - (still.Min.x + still.Max.x) / 2) : Math.Sign(t.position.y - (still.Min.y + still.Max.y) / 2);
            if (side == 0)
                side = 1;
            t.position = t.position + (alongX ? new Vector3(side * overlapX, 0) : new Vector3(0, side * overlapY));
            Vector3 velocity = moving.Body.Motion;
            if (alongX && velocity.x * side < 0)
                velocity.x = 0;
            if (!alongX && velocity.y * side < 0)
            {
                if (side > 0)
                    velocity.x -= Math.Sign(velocity.x) * Math.Min(Math.Abs(velocity.x), -0.4f * velocity.y);
                velocity.y = 0;
            }
            moving.Body.Motion = velocity;
        }
    }
}
