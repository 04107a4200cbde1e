/*
 * While the camera is enabled, copies its rotation onto this object after each frame's updates.
 */
using UnityEngine;
using UnityEngine.UI;
public class RotateLight : MonoBehaviour {
	public Camera MainCamera;
	void Start () {
		
	}
	void LateUpdate () {
		if (MainCamera.enabled){
			transform.rotation = MainCamera.transform.rotation;
		}
	}
}
