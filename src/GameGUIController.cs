/*
 * Switches between the in-game HUD and the pause, price, win and lose windows. Pause requests from
 * the HUD, the pause window and the price window all go to PauseChange, which relays the flag
 * through PressPauseEvent first and then shows either the pause window or the HUD.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameGUIController : MonoBehaviour {

    public GameGUIWindows gameGUIWindow;
    public WatchTVWindow watchTVWindow;

    public PauseWindow pauseWindow;
    public PriceWindow priceWindow;
    public WinWindow winWindow;
    public LoseWindow loseWindow;

    public MapWindow mapWindow;

    public Action<bool> PressPauseEvent;

    public void Init() {
        pauseWindow.PressResumeEvent += PauseChange;
        priceWindow.PressResumeEvent += PauseChange;
        gameGUIWindow.PressPauseEvent += PauseChange;
    }

    public void PauseChange(bool pause) {
        // Listeners such as the game controller's pause handler hear the change before the windows
        // swap.
        if(PressPauseEvent != null) PressPauseEvent(pause);
        if(pause) {
            pauseWindow.ShowWindow();
            gameGUIWindow.CloseWindow();
            Debug.Log(true);
        } else {
            pauseWindow.CloseWindow();
            gameGUIWindow.ShowWindow();
            Debug.Log(false);
        }
    }

    /// <summary>
    /// The HUD is closed before the result window opens.
    /// </summary>
    public void OpenWinWindow() {
        gameGUIWindow.CloseWindow();
        winWindow.OpenWindow();
    }

    public void OpenLoseWindow() {
        gameGUIWindow.CloseWindow();
        loseWindow.OpenWindow();
    }

    public void ShowPriceWindow(string value) {
        priceWindow.ShowWindow(value);
    }

    public void CloseGuiWindow() {
        gameGUIWindow.CloseWindow();
    }
}
