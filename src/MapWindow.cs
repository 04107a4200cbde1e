// Holds the Map: showing the window opens it, closing the window closes it.
public class MapWindow : BaseWindow {
	public Map map;

	public override void ShowWindow(){
		base.ShowWindow();
		map.ActivateChangedEvent = map.ContinueOpenMap;
		map.OpenMap();
	}
	public override void CloseWindow(){
		map.ActivateChangedEvent = map.ContinueCloseMap;
		map.CloseMap();
		base.CloseWindow();
	}
}
