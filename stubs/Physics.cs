// Stand-in for the engine (see README): colliders as world boxes, raycasts against them. No bodies move, no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The shape's box in the object's own space (rotation ignored); a plain Collider has none.
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.zero;

        // The shape's box around the object's position, scaled by the world scale (rotation ignored).
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale, z = Vector3.Scale(LocalSize, s);
                return new Bounds(transform.position + Vector3.Scale(LocalCenter, s), new Vector3(Math.Abs(z.x), Math.Abs(z.y), Math.Abs(z.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    // Upright capsule (along Y): box of 2*radius across and max(height, 2*radius) tall.
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        // What AddForceAtPosition was given: the sum of the forces and the last position.
        public Vector3 addedForce = Vector3.zero;
        public Vector3 lastForcePosition = Vector3.zero;

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            addedForce = addedForce + force;
            lastForcePosition = position;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 2;
        public const int DefaultRaycastLayers = ~(1 << IgnoreRaycastLayer);

        // Enabled colliders of active objects whose layer is in the mask.
        static IEnumerable<Collider> Candidates(int layerMask) =>
            Engine.ActiveComponents<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

        // Nearest box the ray enters within maxDistance; a box holding the origin is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 o = ray.origin, d = ray.direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in Candidates(layerMask))
            {
                Bounds b = c.bounds;
                if (!b.Contains(o) && b.IntersectRay(new Ray(o, d), out float t) && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = o + d * t };
                }
            }
            return hitInfo.collider != null;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance) =>
            SphereCastAll(origin, radius, direction, maxDistance, DefaultRaycastLayers);

        // Every box that comes within radius of the segment origin .. origin + direction * maxDistance.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = direction.magnitude > 0 ? direction.normalized : Vector3.zero;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Candidates(layerMask))
            {
                Bounds b = c.bounds;
                // Distance to a box is convex along the segment: ternary search for its minimum.
                float lo = 0, hi = Math.Max(0, maxDistance);
                for (int i = 0; i < 60 && hi - lo > 1e-5f; i++)
                {
                    float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                    if (b.SqrDistance(origin + d * m1) <= b.SqrDistance(origin + d * m2)) hi = m2; else lo = m1;
                }
                float t = (lo + hi) / 2;
                Vector3 p = origin + d * t;
                if (b.SqrDistance(p) <= radius * radius)
                    hits.Add(new RaycastHit { collider = c, distance = t, point = b.ClosestPoint(p) });
            }
            return hits.ToArray();
        }
    }
}
