/*
 * Main menu scene entry: initialises StaticData once, sets up the menu window, and on Play shows a
 * loading screen and loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainController : MonoBehaviour {

    public MainWindow mainWindow;

    public GameObject LoadingWindow;

    void Awake() {
        // The IsInited guard keeps StaticData from being initialised again when the menu is
        // entered once more.
        if(!StaticData.IsInited) {
            StaticData.Init();
        }

        if(SaveController.IsFirstPlay) {

        }

        mainWindow.Init();
    }

    [ContextMenu("ClearSaves")]
    void ClearAll() {
        SaveController.DeleteAll();
    }

    public void PressPlay() {
        mainWindow.CloseWindow();
        LoadingWindow.SetActive(true);
        SceneManager.LoadScene(1);
    }

    public void PressClose() {
        Application.Quit();
    }
}
