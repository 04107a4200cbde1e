using UnityEngine;

// Copies with one part set, and a float comparison with a tolerance.
public static class ExtensionMethods {
	public static Vector3 SetX(this Vector3 v, float x){ v.x = x; return v; }
	public static Vector3 SetY(this Vector3 v, float y){ v.y = y; return v; }
	public static Vector3 SetZ(this Vector3 v, float z){ v.z = z; return v; }
	public static Color SetAlpha(this Color c, float a){ c.a = a; return c; }
	public static bool Approximately(this float value, float other, float tolerance){
		return Mathf.Abs(value - other) <= tolerance;
	}
}
