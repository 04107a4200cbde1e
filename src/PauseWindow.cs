using System;

// The pause menu: resume ends the pause, save stores the game.
public class PauseWindow : BaseWindow {
	public Action<bool> PressResumeEvent;
	public Action Save;

	public void PressResume(){
		if (PressResumeEvent != null) PressResumeEvent(false);
	}
	public void PressSave(){
		if (Save != null) Save();
	}
}
