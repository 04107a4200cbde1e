// Stand-in for the engine (see README): renderers, lights, cameras and fog. Keeps values; draws nothing.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; }
    }

    public class Mesh
    {
        public Vector3[] vertices = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        public Material material { get => mat ??= new Material(); set => mat = value; }
        // Seen by an enabled camera as of the last LateUpdate.
        public bool isVisible { get; private set; }

        // After LateUpdate: tell the own object when being seen changes.
        internal override void EngineLateUpdate()
        {
            bool seen = enabled && Engine.ActiveComponents<Camera>().Any(c => c.enabled && c.Sees(transform.position));
            if (seen == isVisible) return;
            isVisible = seen;
            gameObject.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
        }

        // A copy gets its own material and has not been seen yet.
        internal override void EngineCopyFrom(Component original, Func<Object, Object> remap)
        {
            Material m = ((Renderer)original).mat;
            mat = m == null ? null : new Material(m);
            isVisible = false;
        }
    }

    // Keeps the line's points and colours for the host to read.
    public class LineRenderer : Renderer
    {
        public Vector3[] positions { get; private set; } = new Vector3[2];
        public Color startColor { get; private set; } = Color.white;
        public Color endColor { get; private set; } = Color.white;

        public void SetVertexCount(int count)
        {
            Vector3[] p = positions;
            Array.Resize(ref p, Math.Max(0, count));
            positions = p;
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public void SetPositions(Vector3[] points) =>
            Array.Copy(points, positions, Math.Min(points.Length, positions.Length));

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class Camera : Behaviour
    {
        const float Aspect = 16f / 9f; // a fixed screen shape
        public float fieldOfView = 60f; // vertical, degrees
        public float farClipPlane = 1000f;
        public float[] layerCullDistances = new float[32];

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main =>
            Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float TanHalfFov => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // From the camera through that point of its view ((0,0) bottom left, (1,1) top right).
        public Ray ViewportPointToRay(Vector3 position)
        {
            Transform t = transform;
            Vector3 dir = t.forward + t.right * ((position.x * 2 - 1) * TanHalfFov * Aspect) + t.up * ((position.y * 2 - 1) * TanHalfFov);
            return new Ray(t.position, dir);
        }

        // Within farClipPlane and inside the field of view.
        internal bool Sees(Vector3 point)
        {
            Transform t = transform;
            Vector3 d = point - t.position;
            float z = Vector3.Dot(d, t.forward);
            if (z <= 0 || z > farClipPlane) return false;
            float tan = TanHalfFov;
            return Math.Abs(Vector3.Dot(d, t.up)) <= z * tan && Math.Abs(Vector3.Dot(d, t.right)) <= z * tan * Aspect;
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        public static float fogDensity, fogStartDistance, fogEndDistance;
        static RenderSettings() { Clear(); Engine.Resetting += Clear; }
        static void Clear()
        {
            fogColor = new Color(0.5f, 0.5f, 0.5f);
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }
}
