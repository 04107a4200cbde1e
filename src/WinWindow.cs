// Shown when the last night ends.
public class WinWindow : BaseWindow {
	public void OpenWindow(){
		ShowWindow();
	}
}
