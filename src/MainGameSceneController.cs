/*
 * Bootstraps the game scene and handles saving and loading. Awake hands save callbacks to the
 * player and pause window, then initialises subsystems in order, wiring GUI pause into the game
 * controller; Start restores a saved game or starts fresh. Saves write StaticData.playerSaveData
 * under the "Data" key through SaveController, on losing focus, from the pause window, or on
 * player death with reset stats.
 */
using UnityEngine;

public class MainGameSceneController : MonoBehaviour {

    public GameController gameController;
    public WeatherController weatherController;
    
    public GameGUIController gameGUIController;
    public EnemyController enemyController;
    public ResourcesController resourcesController;

    void Awake() {
        // Callbacks are assigned before any initialisation so they exist whenever the player or
        // pause window calls them.
        gameController.player.SaveOnDeath = SaveOnDeathPlayer;
        gameGUIController.pauseWindow.Save = Save;

        if(!StaticData.IsInited) {
            StaticData.Init();
        }

        resourcesController.Init();
        weatherController.Init();
        gameGUIController.Init();
        gameGUIController.PressPauseEvent += gameController.ChangePause;
        // GameController receives the GUI controller only after it has been initialised.
        gameController.Init(gameGUIController);
        enemyController.Init();
    }

    void Start() {
        // Loading happens in Start, after the Awake calls have initialised resources and the rest
        // of the scene.
        if(SaveController.HasSaveGame()) {
            Load();
        } else {
            gameController.player.DefaultStart();
        }
    }

    void Update() {
        //make screenshot
        if(Input.GetKey(KeyCode.Tab))
            Application.CaptureScreenshot(string.Format("{0}.png", Time.time));
    }

    void OnApplicationFocus (bool focus) {
        if(!focus) {
            // Losing focus saves progress, as long as the player is alive.
            Save();
        }
    }

    /// <summary>
    /// сохраняем положение игрока, местоположение и тип ресурсов
    /// </summary>
    void Save() {
        // A dead player is not saved here; SaveOnDeathPlayer covers that case.
        if(gameController.player.hp <= 0) return;
        StaticData.playerSaveData.PlayerPosition = gameController.player.transform.position;
        // The euler angles pass through SetX(0).SetZ(0) before storing, whereas SaveOnDeathPlayer
        // stores them as they are.
        StaticData.playerSaveData.PlayerRotation = gameController.player.transform.eulerAngles.SetX(0).SetZ(0);
        StaticData.playerSaveData.PlayerHP = gameController.player.hp;
        StaticData.playerSaveData.PlayerSatiety = gameController.player.food;
        StaticData.playerSaveData.PlayerRadiation = gameController.player.radiation;
        StaticData.playerSaveData.backpack = gameController.player.GetBackPackForSaveList();
        StaticData.playerSaveData.Resources = resourcesController.GetSaveResources();
        SaveController.SavePrefData<PlayerSaveData>("Data", StaticData.playerSaveData);
    }

    /// <summary>
    /// Saves the death spot with fresh stats (100 health, 100 satiety, 0 radiation), the backpack
    /// from GetBackPackDeath and every resource index, so all pickups reappear on the next load.
    /// </summary>
    void SaveOnDeathPlayer() {
        StaticData.playerSaveData.PlayerPosition = gameController.player.transform.position;
        StaticData.playerSaveData.PlayerRotation = gameController.player.transform.eulerAngles;
        StaticData.playerSaveData.PlayerHP = 100f;
        StaticData.playerSaveData.PlayerSatiety = 100f;
        StaticData.playerSaveData.PlayerRadiation = 0f;
        StaticData.playerSaveData.backpack = gameController.player.GetBackPackDeath();
        StaticData.playerSaveData.Resources = resourcesController.GetSaveResourcesDeath();
        SaveController.SavePrefData<PlayerSaveData>("Data", StaticData.playerSaveData);
    }

    /// <summary>
    /// Загружаем положение игрока, местоположение и тип ресурсов
    /// </summary>
    void Load() {
        StaticData.playerSaveData = SaveController.LoadPrefData<PlayerSaveData>("Data");
        gameController.player.transform.position = StaticData.playerSaveData.PlayerPosition;
        gameController.player.transform.eulerAngles = StaticData.playerSaveData.PlayerRotation;
        gameController.player.hp = StaticData.playerSaveData.PlayerHP;
        gameController.player.food = StaticData.playerSaveData.PlayerSatiety;
        gameController.player.radiation = StaticData.playerSaveData.PlayerRadiation;
        gameController.player.LoadBackPack(StaticData.playerSaveData.backpack);
        resourcesController.LoadResources(StaticData.playerSaveData.Resources);
        // Loaded is called last, once position, stats, backpack and resources have been applied.
        gameController.player.Loaded();
    }

    [ContextMenu("deleteSaves")]
    public void DeleteSaves() {
        SaveController.DeleteAll();
    }
}
