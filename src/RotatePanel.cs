/*
 * Empty behaviour: Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotatePanel : MonoBehaviour {

	void Start () {
		
	}
	void Update () {
		
	}
}
