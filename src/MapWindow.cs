using System.Collections;

// Holds the Map: showing the window opens it, closing the window closes it.
public class MapWindow : BaseWindow {
	public Map map;

	public override void ShowWindow(){
		StopCoroutine("Closing");
		base.ShowWindow();
		map.ActivateChangedEvent = map.ContinueOpenMap;
		map.OpenMap();
	}
	public override void CloseWindow(){
		map.ActivateChangedEvent = map.ContinueCloseMap;
		map.CloseMap();
		StartCoroutine("Closing");
	}
	// The window goes once the close animation has ended (CloseEnd), so that its event arrives.
	IEnumerator Closing(){
		while (map.IsOpened) yield return null;
		base.CloseWindow();
	}
}
