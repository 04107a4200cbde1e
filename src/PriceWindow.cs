using System;
using UnityEngine.UI;

// Shows a value; resume closes it and ends the pause.
public class PriceWindow : BaseWindow {
	public Text PriceText;
	public Action<bool> PressResumeEvent;

	public void ShowWindow(string value){
		ShowWindow();
		PriceText.text = value;
	}
	public void PressResume(){
		CloseWindow();
		if (PressResumeEvent != null) PressResumeEvent(false);
	}
}
