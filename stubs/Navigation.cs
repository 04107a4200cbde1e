// Stand-in for the engine (see README): navigation on one flat walkable plane at y = 0, no obstacles.
namespace UnityEngine
{
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        internal static Vector3 OnPlane(Vector3 p) => new Vector3(p.x, 0f, p.z);

        // The straight path on the plane: from, then to.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { OnPlane(sourcePosition), OnPlane(targetPosition) };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool autoBraking = true;
        Vector3 dest;
        public bool hasPath { get; private set; }

        public Vector3 destination
        {
            get => hasPath ? dest : transform.position;
            set => SetDestination(value);
        }

        public bool SetDestination(Vector3 target)
        {
            dest = NavMesh.OnPlane(target);
            hasPath = true;
            return true;
        }

        public void ResetPath() => hasPath = false;

        // Keeps the object on the plane; walks toward the destination at speed, facing its way.
        internal override void EngineUpdate()
        {
            if (!enabled) return;
            Vector3 pos = NavMesh.OnPlane(transform.position);
            if (hasPath)
            {
                Vector3 to = dest - pos;
                float dist = to.magnitude, step = speed * Time.deltaTime;
                if (dist > stoppingDistance && dist > 1e-4f && step > 0)
                {
                    pos = step >= dist ? dest : pos + to * (step / dist);
                    transform.rotation = Quaternion.LookRotation(to);
                }
            }
            transform.position = pos;
        }
    }
}
