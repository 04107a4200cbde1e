/*
 * When enabled, shortens this camera's culling distance for layers 8, 9 and 10 at startup.
 */
using UnityEngine;

public class CullDistance : MonoBehaviour
{
    public bool EnableCullDistance;
    void Awake()
    {
        Camera cam = this.GetComponent<Camera>();
        // One entry per layer; zero leaves that layer culled at the camera's far clip plane.
        float[] cull = new float[32];
        if (EnableCullDistance)
        {
            cull[8] = 30;
            cull[9] = 50;
            cull[10] = 110;
            cam.layerCullDistances = cull;
        }
    }
}
