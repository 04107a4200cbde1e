/*
 * Extends window toggling to also show or hide the navigation canvas group and its raycast
 * blocking, and forwards pause presses to a subscriber as true.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GameGUIWindows : BaseWindow {
	public CanvasGroup NavUI;
	public Action<bool> PressPauseEvent;

	public override void ShowWindow ()
	{
		base.ShowWindow ();
		NavUI.blocksRaycasts = true;
		NavUI.alpha = 1;
	}

	public override void CloseWindow ()
	{
		base.CloseWindow ();
		NavUI.blocksRaycasts = false;
		NavUI.alpha = 0;
	}
	public void PressPause()
	{
		if(PressPauseEvent != null)
		{
			PressPauseEvent(true);
		}
	}
}
