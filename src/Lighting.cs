/*
 * Builds a random lightning bolt from cloud mesh vertices and flashes it with a light and two line
 * renderers. Start caches candidate vertices once. ShowLighting then generates a fresh path and
 * runs Boom, which raises the line colours' alpha and the light intensity toward full, snaps them
 * there, then fades both to zero and hides the light. GenerateLighting needs Start to have run
 * first, since it reads the cached list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Lighting : MonoBehaviour {

    public LineRenderer objectLighting;
    public LineRenderer auraLighting;
	public Light ShineLight;
	public MeshFilter CloudMesh;
	public AudioSource SoundLight;
    List<Vector3> Coords;
    
    public void Start() {
	
        // Keeps only mesh-local vertices with y and z of at least -5, and every later pick comes
        // from this list.
        Coords = CloudMesh.mesh.vertices.Where(x => x.y >= -5 && x.z >= -5).ToList();
    }

	[ContextMenu("GenerateLighting")]
    void GenerateLighting () {//генерирует молнию
        Vector3[] points = new Vector3[6];
        points[0] = new Vector3(0, 21, 0);
        float minx = -2, minz = -2, maxx = 2, maxz = 2,y = 0.75f;
		// выбирает точки ниже точек которые были выбраны в предыдущей итерации

        for (int i = 1; i < points.Length; i++)
        {
            // Picks vertices within 0.1 of the current height band and inside the x/z box around
            // the previous pick. The first box is ±2 around the origin at y 0.75, and each
            // successful step lowers y by 0.25, so the bands run 0.75, 0.5, 0.25, 0.
            List<Vector3> candidates = Coords.Where(p => p.y <= y + 0.1f && p.y >= y - 0.1f && p.z >= minz && p.z <= maxz && p.x >= minx && p.x <= maxx).ToList();
            if(candidates.Count != 0)
            {
                points[i] = candidates[Random.Range(0, candidates.Count)];
                minx = points[i].x - 0.45f;
                minz = points[i].z - 0.45f;
                maxx = points[i].x + 0.45f;
                maxz = points[i].z + 0.45f;
                y -= 0.25f;
                // Scaled after the box is set, so the box stays in unscaled mesh units while the
                // stored point is five times larger.
                points[i] *= 5;
            }
            else
            {
                // With no match the point drops to the origin, and the box and height carry over
                // unchanged to the next step.
                points[i] = Vector3.zero;
            }
        }
		
		ShineLight.transform.position = points[2];
		ShineLight.transform.rotation = Quaternion.LookRotation(Vector3.zero - points[2]);
        objectLighting.SetVertexCount(6);//молния
        objectLighting.SetPositions(points);

        auraLighting.SetVertexCount(3);//аура молнии
        auraLighting.SetPosition(0, points[0]);
        auraLighting.SetPosition(1, points[2]);
        auraLighting.SetPosition(2, points[5]);
    }


    IEnumerator Boom()
    {
		ShineLight.gameObject.SetActive(true);
        Color StartColor = new Color32(223, 154 ,154,0), EndColor = new Color32(0, 23, 255,0);

        while (true)
        {
			// Lerp alone only approaches 1, so the check below snaps alpha to 1 once it passes
			// 0.9.
			EndColor.a = StartColor.a = Mathf.Lerp(EndColor.a , 1f, Time.deltaTime * 10);
			ShineLight.intensity = Mathf.Lerp(ShineLight.intensity, 8f, Time.deltaTime * 20);
            objectLighting.SetColors(StartColor, EndColor);//выделяет 
            auraLighting.SetColors(StartColor, EndColor);
            if (EndColor.a >= 0.9f)
            {
				ShineLight.intensity = 8f;
                EndColor.a = StartColor.a = 1;
                objectLighting.SetColors(StartColor, EndColor);
                auraLighting.SetColors(StartColor, EndColor);
                break;
            }
            
            yield return new WaitForEndOfFrame();
        }
        while (true)
        {
            EndColor.a = StartColor.a = Mathf.Lerp(EndColor.a, 0, Time.deltaTime * 10);
			ShineLight.intensity = Mathf.Lerp(ShineLight.intensity, 0, Time.deltaTime * 20);
            objectLighting.SetColors(StartColor, EndColor);//отменяет выделение 
            auraLighting.SetColors(StartColor, EndColor);
            if (EndColor.a <= 0.1f)
            {
                EndColor.a = StartColor.a = 0;
                objectLighting.SetColors(StartColor, EndColor);
                auraLighting.SetColors(StartColor, EndColor);
				ShineLight.intensity = 0f;
				ShineLight.gameObject.SetActive(false);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
	
	public void ShowLighting()
	{
		GenerateLighting();
		StartCoroutine("Boom");
	}
}
