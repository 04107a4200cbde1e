/*
 * Each test starts a game with Play.Game, then drives it with typed commands (wait, press, hold,
 * release, place) and checks objects found by name or type. The tests cover the video cameras and
 * the TV window, the pause map, the price window, the home arrow, the player camera's cull
 * distances and the view light. The last test builds a Pistol by hand on the Home object, wiring
 * its animator, particle object, audio source and clips before calling Init.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CameraAndMapTests
{
    static string Name => Play.Find<Text>("CameraNameText").text;
    static bool On(string name) => Play.Object(name).activeSelf;
    /// <summary>
    /// Tv is a prefix that gets a button name appended: Tv + "PrevCamera" gives "press
    /// WatchTVWindow PressPrevCamera".
    /// </summary>
    const string TV = "press MainGameSceneController PressWatchTV", Tv = "press WatchTVWindow Press";
    /// <summary>
    /// Holds Fire1 for 0.1 s, then waits the given seconds so the hit's effect can play out.
    /// </summary>
    static void Shoot(string wait) => Play.Type("hold Fire1", "wait 0.1", "release Fire1", "wait " + wait);

    // 27: cameras sweep and blink; the TV shows, wraps and restores slots.
    [Fact]
    public void TvShowsTheCameraSlots()
    {
        Play.Game();
        var cam2 = Play.Find<GameVideoCamera>("VideoCamera2");
        Transform cam1 = Play.Object("VideoCamera1").transform;
        // min starts at 360 and max at 0, so the first reading replaces both.
        float min = 360, max = 0; int lampOn = 0;
        // This samples 600 steps of 0.02 s, about 12 s. The yaw must sweep between 200 and 250
        // degrees, and the lamp must be on in 250 to 350 samples, roughly half the time.
        for (int i = 0; i < 600; i++)
        {
            Play.Type("wait 0.02");
            min = Mathf.Min(min, cam1.eulerAngles.y); max = Mathf.Max(max, cam1.eulerAngles.y);
            if (On("Lamp")) lampOn++;
        }
        Assert.InRange(min, 200, 200.5f); Assert.InRange(max, 249.5f, 250.01f);
        Assert.InRange(lampOn, 250, 350);

        Play.Type(TV);
        Assert.False(On("GameGUIWindows"));
        Assert.Equal("Camera 1", Name);
        // From Camera 1, Prev wraps to Camera 4, which has no camera and shows DefaultCamera. Two
        // Nexts then go 4 → 1 → 2.
        Play.Type(Tv + "PrevCamera");
        Assert.Equal("Camera 4", Name);
        Assert.True(On("DefaultCamera"));
        Play.Type(Tv + "NextCamera", Tv + "NextCamera");
        Assert.Equal("Camera 2", Name);
        Assert.True(cam2.ActiveCamera);
        Play.Type(Tv + "CloseWindow");
        Assert.Equal("PlayerCamera", Camera.main.name);
        Assert.True(On("GameGUIWindows"));
        Assert.False(cam2.ActiveCamera);

        // The second game, started with fresh: false, is expected to open the TV on Camera 2, the
        // slot shown last.
        Play.Game(fresh: false);
        Play.Type(TV);
        Assert.Equal("Camera 2", Name);
        Assert.True(Play.Find<GameVideoCamera>("VideoCamera2").ActiveCamera);
    }

    // 27: three hits flash, dim and end a camera; a free camera is placed and its sweep turned.
    [Fact]
    public void CamerasBreakAndArePlaced()
    {
        Play.Game();
        var cam1 = Play.Find<GameVideoCamera>("VideoCamera1");
        Play.Type("wait 1", "place Player 765 3.2 758 0");
        Shoot("0.1");
        Assert.True(cam1.DLNV.color.r > 0.3f);
        Play.Type("wait 2");
        Assert.True(cam1.DLNV.color.r < 0.05f);
        // After the second hit, the light's intensity is expected to settle at exactly 0.81.
        Shoot("2.5");
        Assert.Equal(0.81f, cam1.DLNV.intensity);
        Shoot("5");
        // After the third hit, the component must compare equal to null. The TV then opens on the
        // Camera 1 slot with DefaultCamera shown.
        Assert.True(cam1 == null);
        Play.Type(TV);
        Assert.Equal("Camera 1", Name);
        Assert.True(On("DefaultCamera"));

        var video = Play.Find<GameVideoCameraController>();
        video.SetCameraToPosition(new Vector3(760, 4, 740), Quaternion.Euler(0, 90, 0));
        var cam3 = Play.Find<GameVideoCamera>("VideoCamera3");
        // Placing a camera must fill the third slot, index 2, with VideoCamera3.
        Assert.Same(cam3, video.ActiveCameras[2]);
        Play.Type("press VideoCamera3 RotateLeft");
        Assert.Equal(20, cam3.minAngle, 3);
        Play.Type("press VideoCamera3 RotateRight", "press VideoCamera3 RotateRight", "wait 1");
        // RotateLeft gives 20, so each press moves the sweep by 45: 20 + 45 + 45 = 110. The yaw
        // must then lie in the 50-degree sweep from 110 to 160.
        Assert.Equal(110, cam3.minAngle, 3);
        Assert.InRange(cam3.transform.eulerAngles.y, 110, 160);
    }

    // 28: in the pause menu (time stopped) the map opens, marks the player, blinks and closes.
    [Fact]
    public void PauseMapOpensClosesAndBlinks()
    {
        Play.Game();
        var map = Play.Find<Map>();
        Play.Type("place Player 300 0 1200 0", "press GameGUIWindows PressPause", "press MapWindow ShowWindow", "wait 0.2");
        Assert.True(map.anim.GetBool("Activate"));
        Assert.False(map.IsOpened);
        Assert.Equal(new Vector3(0.2f - 0.497f, 0.8f - 0.497f, 0.0018f), map.mapPlayer.localPosition);
        int blinks = 0; bool shown = map.rend.enabled;
        // This runs 48 steps of 0.02 s, about 0.96 s, counting each change of rend.enabled.
        // Exactly three changes are expected, after which the map counts as opened.
        for (int i = 0; i < 48; i++) { Play.Type("wait 0.02"); if (map.rend.enabled != shown) { shown = !shown; blinks++; } }
        Assert.Equal(3, blinks);
        Assert.True(map.IsOpened);
        Play.Type("press MapWindow CloseWindow", "wait 0.6");
        Assert.False(map.IsOpened);
        Assert.False(On("MapWindow"));
        // The pause menu is still up, so time must stay stopped after the map closes.
        Assert.Equal(0, Time.timeScale);
    }

    // 29: the price window shows its value; its resume closes it and resumes the game.
    [Fact]
    public void PriceWindowShowsAndResumes()
    {
        Play.Game();
        Play.Type("press GameGUIWindows PressPause", "press MainGameSceneController ShowPriceWindow 250");
        Assert.Equal("250", Play.Find<Text>("PriceText").text);
        Play.Type("press PriceWindow PressResume");
        Assert.False(On("PriceWindow"));
        Assert.False(On("PauseWindow"));
        Assert.True(On("GameGUIWindows"));
        Assert.Equal(1, Time.timeScale);
    }

    // 30: the home arrow points toward Home from the view, and up within 5 units of it.
    [Fact]
    public void HomeArrowPointsHome()
    {
        Play.Game();
        var arrow = Play.Object("ArrowHome").transform;
        // Each pair is a placement string and the arrow's expected z angle in degrees, checked to
        // two decimals after one 0.02 s step.
        foreach (var (place, angle) in new[] { ("750 0 750 315", 90f), ("750 0 750 45", 180f), ("700 0 850 0", 270f), ("703 0 803 180", 90f) })
        {
            Play.Type("place Player " + place, "wait 0.02");
            Assert.Equal(angle, arrow.eulerAngles.z, 2);
        }
    }

    // 31: cull distances; the light follows the main camera while it is on; a pistol fires and waits.
    [Fact]
    public void CullDistanceRotateLightAndPistol()
    {
        Play.Game();
        var cull = Play.Find<Camera>("PlayerCamera").layerCullDistances;
        // Layers 8, 9 and 10 must cull at 30, 50 and 110.
        Assert.Equal(new[] { 30f, 50f, 110f }, new[] { cull[8], cull[9], cull[10] });
        var light = Play.Object("ViewLight").transform;
        // The light takes the yaw of 30 set before the TV opens. While the TV is up, moving the
        // player to 100 must leave it at 30; closing the TV lets it follow again.
        Play.Type("place Player 750 0 750 30", "wait 0.02", TV, "place Player 750 0 750 100", "wait 0.02");
        Assert.Equal(30, light.eulerAngles.y, 2);
        Play.Type(Tv + "CloseWindow", "wait 0.02");
        Assert.Equal(100, light.eulerAngles.y, 2);

        var go = Play.Object("Home");
        var pistol = go.AddComponent<Pistol>();
        pistol.anim = go.AddComponent<Animator>();
        // The clip event at 0.3 s calls EndAnimationEvent. So the pistol is still busy at 0.2 s
        // and ready again by 0.4 s, with its particle object turned off.
        pistol.anim.AddClipEvent("Fire", 0.3f, "EndAnimationEvent");
        pistol.particle = new GameObject("PistolFire");
        pistol.pistolSource = go.AddComponent<AudioSource>();
        pistol.FireClip = new AudioClip("PistolFire");
        pistol.noAmmoClip = new AudioClip("PistolNoAmmo");
        pistol.Init();
        pistol.Fire();
        Assert.Equal("PistolFire", pistol.pistolSource.clip.name);
        Play.Type("wait 0.2");
        Assert.False(pistol.IsReady);
        Play.Type("wait 0.2");
        Assert.True(pistol.IsReady);
        Assert.False(pistol.particle.activeSelf);
        pistol.NoAmmo();
        Assert.Equal("PistolNoAmmo", pistol.pistolSource.clip.name);
    }
}
