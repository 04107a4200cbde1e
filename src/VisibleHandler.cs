/*
 * Tracks whether this object's renderer is seen by any camera, using Unity's visibility callbacks.
 */
using UnityEngine;

public class VisibleHandler : MonoBehaviour {
	
	public System.Action<bool> VisibleChangedEvent;
	
	public Renderer rend;
	public bool IsVisible = false;
	
	void OnBecameVisible()
	{
		// Listeners run before IsVisible is updated, so they still read the old value.
		if(VisibleChangedEvent != null)
			VisibleChangedEvent(true);
		
		IsVisible = true;
	}
	
	void OnBecameInvisible()
	{
		if(VisibleChangedEvent != null)
			VisibleChangedEvent(false);
		
		IsVisible = false;
	}
}
