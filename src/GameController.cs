using UnityEngine;

// Starts the player, the video cameras and the nights, and joins them to the GUI.
public class GameController : MonoBehaviour {
	public Player player;
	public GameVideoCameraController videoCameraController;
	public DayNightController dayNightController;
	GameGUIController gui;

	public void Init(GameGUIController gameGUI){
		gui = gameGUI;
		player.Init();
		player.SayMeWhenYouDie(PlayerDie);
		videoCameraController.Init();
		videoCameraController.RefreshCameraNameText = gui.watchTVWindow.RefreshCameraName;
		gui.watchTVWindow.PressNextCameraEvent = videoCameraController.ShowNextCamera;
		gui.watchTVWindow.PressPrevCameraEvent = videoCameraController.ShowPrevCamera;
		gui.watchTVWindow.PressCloseWindowEvent = CloseWatchTV;
		dayNightController.NightStartEvent += player.GetComponent<PlayerInteractionGUI>().effectWindow.SayAboutNumberNight;
		dayNightController.LastNightEndEvent += gui.OpenWinWindow;
	}
	// A dead player wins nothing: the nights stop.
	void PlayerDie(IBattleUnit unit){
		dayNightController.enabled = false;
		player.GetComponent<PlayerInteractionGUI>().ShowDeathPlayer();
		gui.OpenLoseWindow();
	}
	public void ChangePause(bool pause){
		player.ChangePause(pause);
		Time.timeScale = pause ? 0f : 1f;
	}
	// UI entry: the HUD gives way to the TV, showing the current slot (the last one shown).
	public void PressWatchTV(){
		gui.CloseGuiWindow();
		gui.watchTVWindow.ShowWindow();
		videoCameraController.PlayerWatchTV = true;
		videoCameraController.RefreshCameraNameText(SaveController.IDLastShowedCamera);
		videoCameraController.StartShowCameras();
	}
	void CloseWatchTV(){
		videoCameraController.StopShowCameras();
		videoCameraController.PlayerWatchTV = false;
		gui.watchTVWindow.CloseWindow();
		gui.gameGUIWindow.ShowWindow();
	}
}
