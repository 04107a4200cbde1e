// Stand-in for the engine (see README): particle systems keep their emission; a host-given pellet burst casts rays. Draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct ParticleCollisionEvent
    {
        public Vector3 intersection;
        public Component colliderComponent;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;

        int pelletCount;
        float coneAngle, range;
        int lastFrame = -2; // frame of the last LateUpdate seen while active
        // The last burst's hits: per object hit, where each pellet struck, in order of the first hit.
        List<GameObject> hitObjects = new List<GameObject>();
        Dictionary<GameObject, List<ParticleCollisionEvent>> hits = new Dictionary<GameObject, List<ParticleCollisionEvent>>();

        // Host-facing: each time its object becomes active, `count` rays of `range` within `coneAngle`
        // degrees of its forward (the angle between a pellet and the forward axis).
        public void SetPelletBurst(int count, float coneAngle, float range)
        {
            pelletCount = count;
            this.coneAngle = coneAngle;
            this.range = range;
        }

        public int GetSafeCollisionEventSize()
        {
            int most = 0;
            foreach (var list in hits.Values) most = Math.Max(most, list.Count);
            return most;
        }

        public int GetCollisionEvents(GameObject obj, ParticleCollisionEvent[] collisionEvents)
        {
            if (obj == null || !hits.TryGetValue(obj, out var list)) return 0;
            int n = Math.Min(list.Count, collisionEvents.Length);
            list.CopyTo(0, collisionEvents, 0, n);
            return n;
        }

        // The first frame after the object becomes active (its pose set by then) fires the burst.
        internal override void EngineLateUpdate()
        {
            bool fresh = lastFrame != Time.frameCount - 1;
            lastFrame = Time.frameCount;
            if (fresh && pelletCount > 0) Burst();
        }

        // Pellets spread evenly over the cone (a sunflower pattern), turned with the object.
        void Burst()
        {
            hitObjects.Clear();
            hits.Clear();
            Vector3 origin = transform.position;
            Quaternion rot = transform.rotation;
            float maxAngle = coneAngle * Mathf.Deg2Rad;
            for (int i = 0; i < pelletCount; i++)
            {
                float a = maxAngle * MathF.Sqrt((i + 0.5f) / pelletCount), b = i * 2.39996323f;
                Vector3 local = new Vector3(MathF.Sin(a) * MathF.Cos(b), MathF.Sin(a) * MathF.Sin(b), MathF.Cos(a));
                if (!Physics.Raycast(new Ray(origin, rot * local), out RaycastHit hit, range)) continue;
                GameObject obj = hit.collider.gameObject;
                if (!hits.TryGetValue(obj, out var list))
                {
                    hits[obj] = list = new List<ParticleCollisionEvent>();
                    hitObjects.Add(obj);
                }
                list.Add(new ParticleCollisionEvent { intersection = hit.point, colliderComponent = hit.collider });
            }
            foreach (GameObject obj in hitObjects)
                gameObject.SendMessage("OnParticleCollision", obj, SendMessageOptions.DontRequireReceiver);
        }

        // A copy has no hits yet and fires when it first runs active.
        internal override void EngineCopyFrom(Component original, Func<Object, Object> remap)
        {
            hitObjects = new List<GameObject>();
            hits = new Dictionary<GameObject, List<ParticleCollisionEvent>>();
            lastFrame = -2;
        }
    }
}
