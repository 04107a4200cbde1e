/*
 * Builds the two scenes in code; Program registers Menu as scene 0 and Game as scene 1. Menu makes
 * the canvas with the main window, its sound toggle and a hidden loading window, and wires them
 * into a MainController. Game builds the player, bullet prefabs, HUD, closed windows, hands and
 * weapons, pickups, radiation, enemy prefabs, spawn zones, loot, weather, security cameras and the
 * scene's controllers, then hands them to the controllers on one object. Parts are made through
 * Obj and Add, and references are plain field assignments. Order matters where a builder reads an
 * earlier value, as Gun does with the hand's IsOneHand. Off hides whatever starts closed, and
 * prefabs live under an inactive holder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

// The two scenes as their scene files would hold them: objects, components, field values, references,
// prefabs (under an inactive holder) and the animations' clip events. The world is a flat plane; the
// player starts at the map's centre (750, 0, 750) looking along +Z.
public static class SceneBuilder
{
    // ---- scene 0: the menu ----
    public static void Menu()
    {
        // The canvas has no parent, so it is a root object of the menu scene.
        var canvas = Obj("Canvas");
        var mainWindow = Add<MainWindow>(Obj("MainWindow", canvas));
        var bSound = Obj("bSound", mainWindow.gameObject);
        Add<Button>(bSound);
        var sound = Add<bSoundMusic>(bSound);
        sound.On = new Sprite("SoundOn");
        sound.Off = new Sprite("SoundOff");
        // The button's image starts with the On sprite, so the sound shows as on.
        Add<Image>(bSound).sprite = sound.On;
        mainWindow.bSound = sound;
        // The loading window starts inactive and reaches MainController only through its
        // LoadingWindow field.
        var loading = Off(Obj("LoadingWindow", canvas));
        Add<Text>(loading).text = "Loading...";

        var main = Add<MainController>(Obj("MainController"));
        main.mainWindow = mainWindow;
        main.LoadingWindow = loading;
    }

    // ---- scene 1: the game ----
    public static void Game()
    {
        // Everything parented here is inactive in the hierarchy, so prefab parts need not be
        // switched off one by one.
        var prefabs = Off(Obj("Prefabs"));   // the scene's prefabs; clones come out active

        // The player: the first-person controller's object, its capsule centred on it (eyes 0.8 up).
        var playerGo = Obj("Player", null, 750, 0, 750);
        playerGo.tag = "Player";
        var player = Add<Player>(playerGo);
        var playerGUI = Add<PlayerInteractionGUI>(playerGo);
        var fpc = Add<FirstPersonController>(playerGo);
        // The rigidbody is kinematic, so physics forces do not move the player.
        Add<Rigidbody>(playerGo).isKinematic = true;
        var deathBox = Add<BoxCollider>(playerGo);   // the body lying down; Death turns it on
        // The box spans y from -0.9 to -0.3. Its bottom meets the capsule's, and it is 1.8 long on
        // z, the length of a body lying down.
        deathBox.center = V(0, -0.6f, 0);
        deathBox.size = V(0.6f, 0.6f, 1.8f);
        deathBox.enabled = false;
        // A height of 1.8 centred on the object spans y from -0.9 to 0.9.
        var capsule = Add<CapsuleCollider>(playerGo);
        capsule.height = 1.8f;
        capsule.radius = 0.5f;
        player.boxCollider = deathBox;

        var camGo = Obj("PlayerCamera", playerGo, 0, 0.8f, 0);
        // The MainCamera tag is what Camera.main looks up, so Show reports this view.
        camGo.tag = "MainCamera";
        var cam = Add<Camera>(camGo);
        // Nothing farther than 200 units from the eye is drawn.
        cam.farClipPlane = 200;
        Add<CullDistance>(camGo).EnableCullDistance = true;
        player.camera = cam;

        // Bullets: pooled simple and shotgun bullets, a rocket per shot.
        var simple = Obj("SimpleBullet", prefabs);
        // The simple bullet holds its own LineRenderer as its path and a ParticleFire child.
        var simpleBullet = Add<SimpleBullet>(simple);
        simpleBullet.bulletPath = Add<LineRenderer>(simple);
        simpleBullet.ParticleFire = Obj("ParticleFire", simple);

        var shotgun = Obj("ShotgunBullet", prefabs);
        var pellets = Obj("Pellets", shotgun);
        var pelletParticles = Add<ParticleSystem>(pellets);
        pelletParticles.SetPelletBurst(12, 6, 40);   // 12 pellets within 6 degrees, 40 units
        var shotgunCollision = Add<ShotgunCollision>(pellets);
        shotgunCollision.BulletParticleSystem = pelletParticles;
        // The bullet reaches its particles and collision through the Pellets child.
        Add<ShotgunBullet>(shotgun).bullets = shotgunCollision;

        var rocketBulletGo = Obj("RocketBullet", prefabs);
        var rocketBullet = Add<RocketBullet>(rocketBulletGo);
        rocketBullet.audiosource = Add<AudioSource>(rocketBulletGo);
        rocketBullet.audiosource.clip = new AudioClip("RocketLaunch");
        var rocketGo = Obj("Rocket", rocketBulletGo);
        var rocket = Add<Rocket>(rocketGo);
        rocket.rend = Add<Renderer>(rocketGo);
        rocket.Fire = Add<ParticleSystem>(Obj("Fire", rocketGo));
        rocket.Smoke = Add<ParticleSystem>(Obj("Smoke", rocketGo));
        // One Explosion object, starting inactive, is shared by the rocket and its bullet.
        rocket.Explosion = rocketBullet.Explosion = Off(Obj("Explosion", rocketBulletGo));
        rocketBullet.rocket = rocket;

        var bulletController = Add<BulletController>(Obj("BulletController"));
        bulletController.SimpleBulletPrefab = simple;
        // The pools hold 10 simple and 3 shotgun bullets; the rocket gets no count.
        bulletController.SimpleBulletCount = 10;
        bulletController.ShotgunBulletPrefab = shotgun;
        bulletController.ShotgunBulletCount = 3;
        bulletController.RocketBulletPrefab = rocketBulletGo;

        // The HUD (and the crosshair the hands scale).
        var canvas = Obj("Canvas");
        var hud = Obj("GameGUIWindows", canvas);
        var guiWindows = Add<GameGUIWindows>(hud);
        guiWindows.NavUI = Add<CanvasGroup>(Obj("NavUI", canvas));   // the touch controls
        var hpGo = Obj("HP", hud);
        // The bar has a main and an auxiliary fill image, and is also PlayerInteractionGUI's HP.
        var hp = Add<NiceFillBar>(hpGo);
        hp.main_fill = Add<Image>(Obj("HPFill", hpGo));
        hp.aux_fill = Add<Image>(Obj("HPFillAux", hpGo));
        hp.animation_speed = 1f;
        playerGUI.HP = hp;
        // Each pulsar Animator sits on the same object as the element it animates.
        playerGUI.HPpulsar = Add<Animator>(hpGo);
        playerGUI.Satiety = Add<Image>(Obj("Satiety", hud));
        playerGUI.SatietyPulsar = Add<Animator>(playerGUI.Satiety.gameObject);
        playerGUI.Radiation = Add<Image>(Obj("Radiation", hud));
        playerGUI.RadiationPulsar = Add<Animator>(playerGUI.Radiation.gameObject);
        playerGUI.TextFoodPulsar = Add<Animator>(Label(hud, "FoodText", "Food").gameObject);
        playerGUI.TextEnergyPulsar = Add<Animator>(Label(hud, "RadiationText", "Radiation").gameObject);
        player.AmmoTextCount = Label(hud, "AmmoText", "0");
        playerGUI.Ammo = Add<Animator>(player.AmmoTextCount.gameObject);
        // The crosshair's transform is kept so that both hands can be given it.
        var aim = Add<Image>(Obj("AIM", hud)).transform;
        player.ArrowHome = Add<Image>(Obj("ArrowHome", hud)).transform;
        var bGet = Off(Obj("bGetResources", hud));   // shown while a pickup is in view
        Add<Button>(bGet);
        Label(bGet, "bGetResourcesText", "Pick up");
        playerGUI.bGetResources = bGet.GetComponent<Button>();
        var backpackGo = Obj("BackpackWindow", hud);
        var backpack = Add<BackpackWindow>(backpackGo);
        backpack.player = player;
        // The backpack text starts empty; its behaviour holds the player and the label.
        backpack.ItemsText = Label(backpackGo, "BackpackItems", "");
        playerGUI.backPackAnim = Add<Animator>(backpackGo);
        player.backPack = backpack;

        var effectGo = Obj("EffectWindow", canvas);
        var effect = Add<EffectWindow>(effectGo);
        effect.CameraPlayer = camGo.transform;
        effect.PersanController = fpc;
        effect.DamageImage = Add<Image>(Obj("DamageImage", effectGo));
        // Red at zero alpha, so the damage overlay is invisible until its alpha is raised.
        effect.DamageImage.color = new Color(1, 0, 0, 0);
        var nightGo = Obj("NightCountText", effectGo);
        var night = Add<NightCountText>(nightGo);
        night.countDownText = Add<Text>(nightGo);
        night.anim = Add<Animator>(nightGo);
        // The Play clip calls AnimationEndPlay on this object at 0.9 into the clip.
        night.anim.AddClipEvent("Play", 0.9f, "AnimationEndPlay");
        night.FontSize = 48;
        effect.nightCountText = night;
        playerGUI.effectWindow = effect;

        // The other windows, all closed.
        var pause = Add<PauseWindow>(Off(Obj("PauseWindow", canvas)));
        var mapWindow = Add<MapWindow>(Off(Obj("MapWindow", pause.gameObject)));
        var mapGo = Obj("Map", mapWindow.gameObject);
        var map = Add<Map>(mapGo);
        map.PlayerCamera = cam;
        map.Player = playerGo.transform;
        map.mapPlayer = Obj("MapPlayer", mapGo).transform;
        map.rend = Add<Renderer>(mapGo);
        map.anim = Add<Animator>(mapGo);
        map.anim.updateMode = AnimatorUpdateMode.UnscaledTime;   // the pause menu animates while time is stopped
        // Opening and closing the map each fire their end event at 0.5 into the clip.
        map.anim.AddClipEvent("Activate=True", 0.5f, "OpenEnd");
        map.anim.AddClipEvent("Activate=False", 0.5f, "CloseEnd");
        mapWindow.map = map;
        // Like the pause window, the price, win, lose and TV windows start inactive on the canvas.
        var price = Add<PriceWindow>(Off(Obj("PriceWindow", canvas)));
        price.PriceText = Label(price.gameObject, "PriceText", "");
        var win = Add<WinWindow>(Off(Obj("WinWindow", canvas)));
        var lose = Add<LoseWindow>(Off(Obj("LoseWindow", canvas)));
        var tv = Add<WatchTVWindow>(Off(Obj("WatchTVWindow", canvas)));
        tv.CameraNameText = Label(tv.gameObject, "CameraNameText", "");

        // The hands under the camera: every weapon in one hand's list, each with its muzzle.
        var hands = Obj("Hands", camGo);
        var weaponController = Add<WeaponController>(hands);
        weaponController.bulletController = bulletController;
        // The hand's one-hand flag is set here; Gun later copies it into each weapon's
        // IsOneHandWeapon.
        weaponController.OneHand = Hand(hands, "OneHand", true, aim, playerGo.transform);
        weaponController.TwoHands = Hand(hands, "TwoHands", false, aim, playerGo.transform);
        player.weaponController = weaponController;
        //            hand                          kind                 bullet          ErrorTarget, ErrorMaxBulletCount, CoolingTime, SpeedFire, FireDelay
        Gun(weaponController.OneHand, TypeWeapon.Pistol, simple, 0.02f, 5, 1f, 1f, 0.3f);
        Gun(weaponController.OneHand, TypeWeapon.Skorpion, simple, 0.06f, 20, 2f, 2f, 0.05f);
        Gun(weaponController.OneHand, TypeWeapon.Granade, simple, 0.01f, 1, 1f, 0.5f, 1f);
        // The rocket launcher is the only weapon firing the RocketBullet prefab.
        Gun(weaponController.TwoHands, TypeWeapon.Rocket, rocketBulletGo, 0.01f, 1, 1f, 0.5f, 2f);
        Gun(weaponController.TwoHands, TypeWeapon.Ak47, simple, 0.05f, 15, 2f, 1.5f, 0.1f);
        Gun(weaponController.TwoHands, TypeWeapon.M16, simple, 0.04f, 15, 2f, 1.5f, 0.08f);
        Gun(weaponController.TwoHands, TypeWeapon.UMP45, simple, 0.06f, 20, 2f, 2f, 0.06f);
        Gun(weaponController.TwoHands, TypeWeapon.Shotgun, shotgun, 0.02f, 3, 1f, 0.8f, 0.8f);

        // Home, where the HUD's arrow points.
        player.Home = Obj("Home", null, 700, 0, 800).transform;

        // Pickups: a row straight ahead of the start, and rows to its right, left and back.
        var pickups = Obj("Pickups");
        // The first pickup is 3 units ahead on +Z. Rows run up to 7 units ahead, to the right (x
        // 753 to 757), to the left (x 743 to 747) and behind (z 745 to 747). The same list goes to
        // ResourcesController at the end.
        var resources = new List<GameObject> {
            Pickup(pickups, "PickupAk47", Tags.Ak47, 60, 750, 753),
            Pickup(pickups, "PickupConserve", Tags.Conserve, 30, 750, 755),
            Pickup(pickups, "PickupShotgun", Tags.Shotgun, 12, 750, 757),
            Pickup(pickups, "PickupAid", Tags.Aid, 40, 753, 750),
            Pickup(pickups, "PickupRadiationCure", Tags.RadiationCure, 50, 755, 750),
            Pickup(pickups, "PickupRocket", Tags.Rocket, 3, 757, 750),
            Pickup(pickups, "PickupPistol", Tags.Pistol, 30, 747, 750),
            Pickup(pickups, "PickupSkorpion", Tags.Skorpion, 40, 745, 750),
            Pickup(pickups, "PickupM16", Tags.M16, 60, 743, 750),
            Pickup(pickups, "PickupUMP45", Tags.UMP45, 50, 750, 747),
            Pickup(pickups, "PickupGranade", Tags.Granade, 3, 750, 745),
        };

        // Radiation, 50 units behind the start.
        var radiation = Add<RadiationController>(Obj("RadiationController"));
        radiation.player = player;
        // The parent sits at the origin, so this world position is 50 units behind the start; with
        // a radius of 20, the player starts outside it.
        var radSource = Add<RadiationSource>(Obj("RadiationSource", radiation.gameObject, 750, 0, 700));
        radSource.Radius = 20;
        radSource.RadiationFonSource = 20;
        radSource.audioGeiger = Add<AudioSource>(radSource.gameObject);
        radSource.audioGeiger.clip = new AudioClip("Geiger");
        // The Geiger sound loops.
        radSource.audioGeiger.loop = true;
        radiation.Radiationsources = new List<RadiationSource> { radSource };

        // Enemy prefabs.    kind                 speed, health, vision, respawn, friends
        var bigSpider = Enemy<BigSpiderEnemy>(prefabs, TypeFauna.BigSpider, 3.5f, 150, 8, 60, TypeFauna.BigSpider, TypeFauna.SmallSpider);
        bigSpider.anim = Add<Animator>(bigSpider.gameObject);
        bigSpider.anim.AddClipEvent("Attack", 0.8f, "EndAnimationClip");
        bigSpider.anim.AddClipEvent("Dead=True", 1f, "EndAnimationClip", cuts: true);
        // The renderer sits on a Body child one unit up; the collider stays on the enemy's root.
        bigSpider.visibleHandler = Body(bigSpider.gameObject);
        // A 3 x 2 x 3 box whose bottom is at the enemy's feet.
        Box(bigSpider.gameObject, 3, 2, 3);

        var smallSpider = Enemy<SmallSpiderEnemy>(prefabs, TypeFauna.SmallSpider, 4f, 40, 6, 30, TypeFauna.SmallSpider, TypeFauna.BigSpider);
        smallSpider.anim = Add<Animator>(smallSpider.gameObject);
        // Each of the three attack variants ends at 0.6 into its clip.
        foreach (var attack in new[] { "Attack=1", "Attack=2", "Attack=3" })
            smallSpider.anim.AddClipEvent(attack, 0.6f, "EndAnimationClip");
        smallSpider.anim.AddClipEvent("Death=True", 1f, "EndAnimationClip", cuts: true);
        smallSpider.visibleHandler = Body(smallSpider.gameObject);
        Box(smallSpider.gameObject, 1.2f, 2, 1.2f);

        var zombie = Enemy<ZombieEnemy>(prefabs, TypeFauna.Zombie, 1.5f, 80, 6, 45, TypeFauna.Zombie);
        zombie.anim = Add<Animator>(zombie.gameObject);
        zombie.anim.AddClipEvent("Attack", 0.4f, "AttackingStep", 10f);   // the blow lands half-way
        zombie.anim.AddClipEvent("Attack", 0.8f, "EndAnimationClip");
        zombie.anim.AddClipEvent("Death=True", 1f, "EndAnimationClip", cuts: true);
        zombie.visibleHandler = Body(zombie.gameObject);
        zombie.collider = Capsule(zombie.gameObject);

        var soldier = Enemy<FutureSoldierEnemy>(prefabs, TypeFauna.FutureSoldier, 3f, 100, 10, 90, TypeFauna.FutureSoldier);
        soldier.LiveEnemy = Obj("LiveEnemy", soldier.gameObject);   // the animated body
        soldier.anim = Add<Animator>(soldier.LiveEnemy);
        soldier.anim.AddClipEvent("Attack", 0.3f, "EndAnimationClip");
        // The helper sits beside the Animator on the animated body, not on the root.
        Add<AnimatorHelper>(soldier.LiveEnemy);
        soldier.visibleHandler = Body(soldier.LiveEnemy);
        soldier.DieEnemy = Off(Obj("DieEnemy", soldier.gameObject));   // the ragdoll, same bones
        Obj("Body", soldier.DieEnemy, 0, 1, 0);
        soldier.RunAwayTarget = Obj("RunAwayTarget", soldier.gameObject).transform;
        // The soldier's muzzle is 0.3 to the side, 1.4 up and 0.8 ahead of its root.
        soldier.StartBulletPosition = Obj("Muzzle", soldier.gameObject, 0.3f, 1.4f, 0.8f).transform;
        soldier.collider = Capsule(soldier.gameObject);

        // Spawn zones, 60 x 60 each, around the start (the nearest corners 42 units off).
        var mobZonesGo = Obj("MobZonesController");
        var mobZones = Add<MobZonesController>(mobZonesGo);
        mobZones.player = playerGo.transform;
        mobZones.bigSpiderZones = Zones(mobZonesGo, TypeFauna.BigSpider, 2, 810, 810);
        mobZones.smallSpiderZones = Zones(mobZonesGo, TypeFauna.SmallSpider, 4, 690, 810);
        mobZones.zombieZones = Zones(mobZonesGo, TypeFauna.Zombie, 3, 810, 690);
        mobZones.futureSoldierZones = Zones(mobZonesGo, TypeFauna.FutureSoldier, 2, 690, 690);

        // What dead enemies drop.
        var drop = Add<DropController>(Obj("DropController"));
        // The loot is built under Prefabs, so it stays inactive; the counts are 20, 25 and 30.
        drop.LootPrefabs = new List<GameObject> {
            Pickup(prefabs, "LootConserve", Tags.Conserve, 20, 0, 0),
            Pickup(prefabs, "LootAid", Tags.Aid, 25, 0, 0),
            Pickup(prefabs, "LootAk47", Tags.Ak47, 30, 0, 0),
        };

        var sounder = Add<Sounder>(Obj("Sounder"));
        // A single clip, NoAmmo, plays through the Sounder's own AudioSource.
        sounder.Clips = new List<AudioClip> { new AudioClip("NoAmmo") };
        sounder.Source = Add<AudioSource>(sounder.gameObject);

        // Weather: sky, rain, lightning out of the clouds, the day and its nights.
        var weatherGo = Obj("Weather");
        // The sky renderer is handed to WeatherController further down.
        var sky = Add<Renderer>(Obj("Sky", weatherGo));
        var rainGo = Obj("Rain", weatherGo);
        var rain = Add<MyRainScript>(rainGo);
        rain.RainParticles = Add<ParticleSystem>(rainGo);
        rain.RainClip = new AudioClip("Rain");
        rain.MaxEmission = 500;
        // The clouds sit 60 units above the map's centre.
        var cloudsGo = Obj("Clouds", weatherGo, 750, 60, 750);
        var cloudMesh = Add<MeshFilter>(cloudsGo);
        // The generated grid replaces the mesh's vertices; Lighting reads them through the
        // MeshFilter.
        cloudMesh.mesh.vertices = CloudGrid();
        var lightingGo = Obj("Lightning", weatherGo);
        var lighting = Add<Lighting>(lightingGo);
        lighting.objectLighting = Add<LineRenderer>(Obj("Bolt", lightingGo));
        lighting.auraLighting = Add<LineRenderer>(Obj("Aura", lightingGo));
        // The flash light starts on an inactive object.
        lighting.ShineLight = Add<Light>(Off(Obj("Flash", lightingGo)));
        lighting.CloudMesh = cloudMesh;
        lighting.SoundLight = Add<AudioSource>(lightingGo);
        lighting.SoundLight.clip = new AudioClip("Thunder");
        var dayNight = Add<DayNightController>(Obj("DayNight", weatherGo));
        dayNight.Clouds = cloudsGo.transform;
        dayNight.DayLength = 480;   // 8 minutes a day; the night is its last quarter
        dayNight.TimeOfDay = 0.25f; // morning
        //                                           sky colour               fog colour            density start end  rain lightning clouds
        var clear = Weather(weatherGo, "Clear", new Color(0.5f, 0.7f, 1f), new Color(0.8f, 0.85f, 0.9f), 0.002f, 100, 400, 0f, false, 1f);
        var foggy = Weather(weatherGo, "Foggy", new Color(0.6f, 0.6f, 0.65f), new Color(0.7f, 0.7f, 0.7f), 0.03f, 10, 60, 0.2f, false, 0.5f);
        var stormy = Weather(weatherGo, "Stormy", new Color(0.25f, 0.25f, 0.3f), new Color(0.3f, 0.3f, 0.35f), 0.015f, 20, 120, 1f, true, 3f);

        // Security cameras: four TV slots, two cameras placed, one free.
        var videoGo = Obj("VideoCameras");
        var video = Add<GameVideoCameraController>(videoGo);
        video.MainCamera = cam;
        // The default view's Camera sits on an inactive object.
        video.DefaultCamera = Off(Obj("DefaultCamera", videoGo));   // the "no signal" view
        Add<Camera>(video.DefaultCamera);
        // Yaw 225 faces along -X and -Z, straight at the start, which lies 15 units off on each
        // axis.
        var camera1 = VideoCamera(videoGo, 1, 765, 4, 765, 225);
        var camera2 = VideoCamera(videoGo, 2, 700, 4, 790, 135);
        var camera3 = VideoCamera(videoGo, 3, 790, 4, 740, 270);
        Off(camera3.gameObject);   // free: not placed yet
        video.Cameras = new List<GameVideoCamera> { camera1, camera2, camera3 };
        // Four slots are filled with two cameras and two nulls; camera3 is in Cameras but in no
        // slot.
        video.ActiveCameras = new GameVideoCamera[] { camera1, camera2, null, null };

        // A light turned with the player's view.
        var viewLight = Obj("ViewLight");
        Add<Light>(viewLight);
        // RotateLight is given the player's camera to follow.
        Add<RotateLight>(viewLight).MainCamera = cam;

        // The scene's controllers.
        var mainGo = Obj("MainGameSceneController");
        // All the scene's controllers share one object; MainGameSceneController holds a field for
        // each of them.
        var scene = Add<MainGameSceneController>(mainGo);
        var game = scene.gameController = Add<GameController>(mainGo);
        game.player = player;
        game.videoCameraController = video;
        game.dayNightController = dayNight;
        var weather = scene.weatherController = Add<WeatherController>(mainGo);
        weather.Scenarios = new List<BasicWeatherScenario> { clear, foggy, stormy };
        weather.Sky = sky;
        weather.Rain = rain;
        weather.Lighting = lighting;
        weather.DayNight = dayNight;
        // A weather scenario lasts 90.
        weather.ScenarioTime = 90;
        var gui = scene.gameGUIController = Add<GameGUIController>(mainGo);
        gui.gameGUIWindow = guiWindows;
        gui.watchTVWindow = tv;
        gui.pauseWindow = pause;
        gui.priceWindow = price;
        gui.winWindow = win;
        gui.loseWindow = lose;
        gui.mapWindow = mapWindow;
        var enemies = scene.enemyController = Add<EnemyController>(mainGo);
        enemies.mobZonesController = mobZones;
        enemies.bulletController = bulletController;
        enemies.BigSpiderPrefab = bigSpider.gameObject;
        enemies.SmallSpiderPrefab = smallSpider.gameObject;
        enemies.ZombiePrefab = zombie.gameObject;
        enemies.FutureSoldierPrefab = soldier.gameObject;
        scene.resourcesController = Add<ResourcesController>(mainGo);
        // These are the same pickup objects that were placed ahead of the start.
        scene.resourcesController.Resources = resources;
    }

    // ---- parts ----
    static HandWithGun Hand(GameObject parent, string name, bool oneHand, Transform aim, Transform player)
    {
        var go = Obj(name, parent);
        var hand = Add<HandWithGun>(go);
        hand.IsOneHand = oneHand;
        hand.AIM = aim;
        hand.TransformPlayer = player;
        // The list starts empty; each Gun call for this hand adds one entry.
        hand.LWeapons = new List<WeaponObject>();
        hand.anim = Add<Animator>(go);
        // Both Rebind and Activate call GetWeaponEnd at 0.5 into their clips.
        hand.anim.AddClipEvent("Rebind", 0.5f, "GetWeaponEnd");          // drawn
        hand.anim.AddClipEvent("Activate", 0.5f, "GetWeaponEnd");
        hand.anim.AddClipEvent("FireShootCount=1", 0.1f, "OneShootEnd"); // fired
        hand.anim.AddClipEvent("Deactivate", 0.4f, "DeactivateEnd");     // holstered
        return hand;
    }

    static void Gun(HandWithGun hand, TypeWeapon kind, GameObject bullet, float errorTarget, float errorMaxBulletCount,
        float coolingTime, float speedFire, float fireDelay)
    {
        // Each weapon object is named after its enum value and starts inactive, 0.2 to the side,
        // 0.2 down and 0.4 ahead in the hand's space.
        var go = Off(Obj(kind.ToString(), hand.gameObject, 0.2f, -0.2f, 0.4f));
        var weapon = Add<Weapon>(go);
        weapon.typeWeapon = kind;
        weapon.IsOneHandWeapon = hand.IsOneHand;
        // The muzzle is 0.4 along the weapon's forward axis.
        var muzzle = Obj("Muzzle", go, 0, 0, 0.4f);
        if (kind == TypeWeapon.Rocket)
        {
            // The launcher model lies on its back: its up is where it aims (the rocket flies along it).
            go.transform.localEulerAngles = V(90, 0, 0);
            // Rotating 90 degrees about X turns local up into the hand's forward, so (0, 0.4, 0)
            // ends up 0.4 ahead, as with the other weapons.
            muzzle.transform.localPosition = V(0, 0.4f, 0);
        }
        hand.LWeapons.Add(new WeaponObject {
            typeWeapon = kind, weapon = weapon, StartBulletPosition = muzzle.transform, PrefabBullet = bullet,
            ErrorTarget = errorTarget, ErrorMaxBulletCount = errorMaxBulletCount, CoolingTime = coolingTime,
            SpeedFire = speedFire, FireDelay = fireDelay,
        });
    }

    // A pickup: tagged with its kind; its box reaches eye height (the stand-in's view does not look down).
    static GameObject Pickup(GameObject parent, string name, Tags kind, int count, float x, float z)
    {
        // The tag is the enum name, for example "Ak47", so the tag tells the pickup's kind.
        var go = Obj(name, parent, x, 0, z);
        go.tag = kind.ToString();
        Add<GameResource>(go).Count = count;
        var box = Add<BoxCollider>(go);
        // The box spans y from 0 to 1.6 and covers the eye height of 0.8.
        box.center = V(0, 0.8f, 0);
        box.size = V(0.6f, 1.6f, 0.6f);
        return go;
    }

    static T Enemy<T>(GameObject prefabs, TypeFauna kind, float speed, float health, float vision, float respawn,
        params TypeFauna[] friends) where T : BaseEnemy
    {
        // The enemy is named after its kind and built under Prefabs, so it stays inactive until
        // cloned.
        var go = Obj(kind.ToString(), prefabs);
        go.tag = "Enemy";
        var enemy = Add<T>(go);
        enemy.typeEnemy = kind;
        // The params array is copied into a new list; with no friends given, the list is empty.
        enemy.FriendEnemy = new List<TypeFauna>(friends);
        enemy.speed = speed;
        enemy.DefaultHealthEnemy = health;
        enemy.TimeForRessuraction = respawn;
        // The one vision number sets both fields, so the sphere's offset always equals its radius.
        enemy.multiplyVision = vision;   // looks at a sphere this far ahead, of this radius
        enemy.radiusVision = vision;
        // The enemy's MyNavMeshAgent wraps a NavMeshAgent on the same object.
        enemy.agent = Add<MyNavMeshAgent>(go);
        enemy.agent.agent = Add<NavMeshAgent>(go);
        enemy.agent.secondBeforLostTarget = 15;
        var sounds = enemy.sounds = Add<EnemySoundsComponent>(go);
        // Clip names are the kind plus the event, for example "ZombieIdle" or "ZombieAttack".
        sounds.Idle = new AudioClip(kind + "Idle");
        sounds.Walk = new AudioClip(kind + "Walk");
        sounds.Damage = new AudioClip(kind + "Damage");
        sounds.Death = new AudioClip(kind + "Death");
        sounds.Attack = new AudioClip(kind + "Attack");
        return enemy;
    }

    // The enemy's renderer; being seen switches its AI on and off.
    static VisibleHandler Body(GameObject parent)
    {
        // The body is a child one unit up, carrying both the renderer and its handler.
        var go = Obj("Body", parent, 0, 1, 0);
        var handler = Add<VisibleHandler>(go);
        handler.rend = Add<Renderer>(go);
        return handler;
    }

    // Colliders as tall as a man, so the player's level aim hits them.
    static void Box(GameObject go, float x, float y, float z)
    {
        var box = Add<BoxCollider>(go);
        // Centring at half the height puts the bottom at the object's origin; y = 2 gives a centre
        // of 1 and a span from 0 to 2.
        box.center = V(0, y / 2, 0);
        box.size = V(x, y, z);
    }

    static CapsuleCollider Capsule(GameObject go)
    {
        // Centre 1 and height 2 span y from 0 to 2, with a radius of 0.4.
        var capsule = Add<CapsuleCollider>(go);
        capsule.center = V(0, 1, 0);
        capsule.height = 2;
        capsule.radius = 0.4f;
        return capsule;
    }

    static ZonesController Zones(GameObject parent, TypeFauna kind, int maxMobs, float x, float z)
    {
        // Objects are named from the kind, such as "ZombieZones" and "ZombieZone". One zone is
        // built per controller.
        var zones = Add<ZonesController>(Obj(kind + "Zones", parent));
        zones.typeMobs = kind;
        // Both parents sit at the origin, so (x, 0, z) is the zone's world position.
        var zone = Add<Zone>(Obj(kind + "Zone", zones.gameObject, x, 0, z));
        zone.MaxMobs = maxMobs;
        var area = Obj("Area", zone.gameObject);
        area.layer = 2;   // Ignore Raycast
        var box = Add<BoxCollider>(area);
        box.center = V(0, -0.5f, 0);   // the ground under the zone
        box.size = V(60, 1, 60);
        return zones;
    }

    static BasicWeatherScenario Weather(GameObject parent, string name, Color sky, Color fog, float fogDensity,
        float fogStart, float fogEnd, float rain, bool lightning, float cloudSpeed)
    {
        var scenario = Add<BasicWeatherScenario>(Obj(name, parent));
        scenario.SkyColor = sky;
        scenario.FogColor = fog;
        scenario.FogDensity = fogDensity;
        scenario.FogStart = fogStart;
        scenario.FogEnd = fogEnd;
        scenario.RainIntensity = rain;
        scenario.WillLighting = lightning;
        scenario.CloudSpeed = cloudSpeed;
        // Every scenario gets the same transition speed of 0.5.
        scenario.SpeedTransition = 0.5f;
        return scenario;
    }

    // Stands in for the cloud model: a 17 x 17 grid, a quarter unit apart, on five levels from 0.75
    // down to -0.25, where Lighting picks a bolt's points one level lower each step.
    static Vector3[] CloudGrid()
    {
        // The grid has 5 x 17 x 17 = 1445 vertices. x and z run from -2 to 2 (-2 + 16 x 0.25), and
        // each level's 289 vertices sit next to each other in the array.
        var vertices = new List<Vector3>();
        for (int level = 0; level < 5; level++)
            for (int i = 0; i <= 16; i++)
                for (int k = 0; k <= 16; k++)
                    vertices.Add(V(-2 + i * 0.25f, 0.75f - level * 0.25f, -2 + k * 0.25f));
        return vertices.ToArray();
    }

    static GameVideoCamera VideoCamera(GameObject parent, int id, float x, float y, float z, float yaw)
    {
        // The parent sits at the origin, so the given position is in world space.
        var go = Obj("VideoCamera" + id, parent, x, y, z);
        go.transform.localEulerAngles = V(0, yaw, 0);
        var camera = Add<GameVideoCamera>(go);
        camera.IDCamera = id;
        camera.minAngle = yaw - 25;   // sweeps 25 degrees each way
        camera.maxAngle = yaw + 25;
        // The DLNV light and the View camera start inactive; the Lamp child stays active.
        camera.DLNV = Add<Light>(Off(Obj("DLNV", go)));   // both on while the TV shows it
        camera.videoCamera = Add<Camera>(Off(Obj("View", go)));
        camera.Lamp = Obj("Lamp", go);
        // A kinematic rigidbody and a half-unit box give the camera a collider that physics does
        // not push.
        Add<Rigidbody>(go).isKinematic = true;
        Add<BoxCollider>(go).size = V(0.5f, 0.5f, 0.5f);
        return camera;
    }

    // ---- helpers ----
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        // With no parent, the local position set below is the world position.
        var go = new GameObject(name);
        // SetParent with false keeps the local values, so the position given below is relative to
        // the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = V(x, y, z);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();
    /// <summary>
    /// Off returns the same object, so it can wrap an Obj call inline.
    /// </summary>
    static GameObject Off(GameObject go) { go.SetActive(false); return go; }
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// Label creates the child and sets its text.
    /// </summary>
    static Text Label(GameObject parent, string name, string text)
    {
        var label = Add<Text>(Obj(name, parent));
        label.text = text;
        return label;
    }
}
