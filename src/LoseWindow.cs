// Shown when the player dies.
public class LoseWindow : BaseWindow {
	public void OpenWindow(){
		ShowWindow();
	}
}
