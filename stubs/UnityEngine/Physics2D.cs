// Stand-in for the Unity engine: 2D bodies and colliders. Host runs the physics step; bounds are the
// boxes around position + offset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>Mass 1: the force acts for one fixed step.</summary>
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 center => (Vector2)transform.position + offset;
        internal virtual Vector2 half => default;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 half => size * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// Contacts and raycasts use the square around the circle, unlike Unity, which tests the
        /// round shape.
        /// </summary>
        internal override Vector2 half => new Vector2(radius, radius);
    }

    /// <summary>Holds points only; it takes no part in contacts.</summary>
    public class EdgeCollider2D : Collider2D
    {
        private Vector2[] stored = new Vector2[0];
        public Vector2[] points { get => (Vector2[])stored.Clone(); set => stored = (Vector2[])value.Clone(); }
        public int pointCount => stored.Length;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        /// <summary>Every box or circle collider whose bounds the segment crosses, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 d = direction * (1 / MathF.Sqrt(direction.x * direction.x + direction.y * direction.y));
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            // Edge colliders are left out of raycasts as well, unlike Unity, where a ray can hit
            // them.
            foreach (Collider2D c in Host.Colliders())
            {
                float near = 0, far = distance;
                if (Slab(origin.x, d.x, c.center.x, c.half.x, ref near, ref far) &&
                    Slab(origin.y, d.y, c.center.y, c.half.y, ref near, ref far))
                    hits.Add(new RaycastHit2D { collider = c, distance = near });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        private static bool Slab(float origin, float dir, float center, float half, ref float near, ref float far)
        {
            if (dir == 0) return Math.Abs(origin - center) <= half;
            float t1 = (center - half - origin) / dir, t2 = (center + half - origin) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
