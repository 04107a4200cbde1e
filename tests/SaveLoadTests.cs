/*
 * Exercises the game scene's save and load through Play.Game, where fresh set to false reloads the
 * same prefs file as a restart would. Play's "quit" sends a focus loss, which is where leaving
 * saves. The tests set player fields directly, save, reload and compare. Round removes float noise
 * before comparing, and PickupsLeft checks which pickups are gone.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// Scene 1's start, save, load, death and screenshot, as the player meets them.
public class SaveLoadTests
{
    static Player Player => Play.Find<Player>();
    static float Round(float v) => System.MathF.Round(v);
    /// <summary>
    /// Each resource's activeSelf must differ from whether it is named in gone: named ones
    /// inactive, all others active. With no names, every pickup must be active.
    /// </summary>
    static bool PickupsLeft(params string[] gone) =>
        Play.Find<ResourcesController>().Resources.All(r => r.activeSelf != gone.Contains(r.name));

    [Fact]
    public void NewGameDrawsTheAk47WhichFiresOnceDrawn()
    {
        Play.Game();
        Assert.Equal(new[] { 100f, 100f, 0f }, new[] { Player.hp, Round(Player.food), Player.radiation });
        Assert.Equal("Pistol: 60", Player.backPack.ItemsText.text);
        Assert.Equal(TypeWeapon.Ak47, Player.weaponController.ActiveWeapon);
        // After 0.3 s of holding fire the count is still 90, and by 0.8 s shots have been taken.
        Play.Type("hold Fire1", "wait 0.3");
        Assert.Equal("90", Player.AmmoTextCount.text);
        Play.Type("wait 0.5", "release Fire1");
        Assert.NotEqual("90", Player.AmmoTextCount.text);
    }

    [Fact]
    public void LeavingAndPauseSaveRestoreEverythingButADeadPlayer()
    {
        Play.Game();
        Play.Type("press Player PressButtonGetResources", "wait 0.02", "place Player 760 0 770 90");
        // Pitch and roll of 10 and 5 show that the load keeps only the yaw.
        Player.transform.eulerAngles = new Vector3(10, 90, 5);
        Player.hp = 70; Player.food = 50; Player.radiation = 30;
        Play.Type("quit");

        Play.Game(fresh: false);
        Assert.Equal(new Vector3(760, 0, 770), Player.transform.position);
        var yaw = Player.transform.eulerAngles;
        Assert.Equal(new[] { 0f, 90f, 0f }, new[] { Round(yaw.x), Round(yaw.y), Round(yaw.z) });
        Assert.Equal(new[] { 70f, 50f, 30f }, new[] { Player.hp, Round(Player.food), Round(Player.radiation) });
        // The AK-47 taken sits in the backpack with 150 rounds, since a load holds no weapon.
        Assert.Equal("Pistol: 60\nAk47: 150", Player.backPack.ItemsText.text);
        Assert.True(PickupsLeft("PickupAk47"));

        // Saving right after a load (no weapon held), then a dead player's leaving saves nothing.
        Player.hp = 60;
        Play.Type("press PauseWindow PressSave");
        // With hp at 0 the leaving saves nothing, so the reload shows the 60 saved by PressSave.
        Player.hp = 0;
        Play.Type("quit");
        Play.Game(fresh: false);
        Assert.Equal(60, Player.hp);
        Assert.Equal("Pistol: 60\nAk47: 150", Player.backPack.ItemsText.text);
    }

    [Fact]
    public void DeathByAHitEndsTheGameAndSavesTheRespawn()
    {
        Play.Game();
        Play.Type("press Player PressButtonGetResources", "wait 0.02", "place Player 800 0 700");
        Player.food = 50; Player.radiation = 40;
        var zombie = Engine.ActiveComponents<ZombieEnemy>().First();
        // StartAttacking makes the zombie an attacker, so the check after the death shows that it
        // stopped.
        zombie.StartAttacking(Player.transform);
        // 200 damage takes hp from 100 to 0.
        Player.SendMessage("Damage", new object[] { 200f, zombie.transform });
        Play.Type("wait 1", "show");
        Assert.True(Player.AreYouDie());
        Assert.InRange(Play.Find<EffectWindow>().DamageImage.color.a, 0.3f, 0.8f);
        Assert.False(Player.GetComponent<FirstPersonController>().enabled);
        Assert.Contains("[LoseWindow]", Play.Printed);
        Assert.False(Play.Object("GameGUIWindows").activeSelf);
        Assert.NotEqual(StateAI.Attack, zombie.stateAI);
        Assert.False(zombie.IsActiveMob);
        Play.Type("quit");

        Play.Game(fresh: false);
        Assert.Equal(new Vector3(800, 0, 700), Player.transform.position);
        // The respawn keeps the death position but resets the stats, the backpack's AK-47 to 90
        // rounds, and every pickup.
        Assert.Equal(new[] { 100f, 100f, 0f }, new[] { Player.hp, Round(Player.food), Player.radiation });
        Assert.Equal("Pistol: 60\nAk47: 90", Player.backPack.ItemsText.text);
        Assert.True(PickupsLeft());
    }

    [Fact]
    public void TabTakesAScreenshotNamedByTheTime()
    {
        Play.Game();
        Play.Type("key Tab", "wait 0.02");
        // The file name must be digits with an optional fractional part, followed by .png.
        Assert.Matches(@"CaptureScreenshot: \d+(\.\d+)?\.png", Play.Printed);
    }
}
