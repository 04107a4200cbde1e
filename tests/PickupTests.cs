using System.Linq;
using UnityEngine;
using Xunit;

// Taking pickups in scene 1 and swapping weapons through the backpack.
public class PickupTests
{
    // The button shows for a pickup in view within 9 units; pressing it takes the pickup.
    [Fact]
    public void LookingAtAPickupShowsTheButtonAndPressingTakesIt()
    {
        Play.Game();
        var player = Play.Find<Player>();
        var button = Play.Object("bGetResources");
        Play.Type("wait 1");
        Assert.True(button.activeSelf);   // the AK-47 pickup, 3 ahead

        var enemy = Engine.ActiveComponents<BaseEnemy>()[0].name;
        Play.Type($"place {enemy} 750 0 752", "wait 0.04");
        Assert.False(button.activeSelf);   // an enemy in front of it
        Play.Type($"place {enemy} 800 0 800", "wait 0.04");
        Assert.True(button.activeSelf);

        Play.Type("press Player PressButtonGetResources", "wait 0.04");   // the held kind: its rounds
        Assert.Equal("150", player.AmmoTextCount.text);
        Assert.DoesNotContain(Engine.AllObjects, o => o.name == "PickupAk47");
        Play.Type("press Player PressButtonGetResources", "wait 0.04",    // food
                  "press Player PressButtonGetResources", "wait 0.04");   // another weapon
        Assert.Equal("Pistol: 60\nConserve: 30\nShotgun: 12", player.backPack.ItemsText.text);
        Assert.False(button.activeSelf);   // nothing left ahead

        Play.Type("place Player 750 0 735 0", "wait 0.04");
        Assert.False(button.activeSelf);   // the grenade, 9.7 away
        Play.Type("place Player 750 0 737 0", "wait 0.04");
        Assert.True(button.activeSelf);

        Play.Type("quit");
        Assert.Equal(Enumerable.Range(3, 8), SaveController.LoadPrefData<PlayerSaveData>("Data").Resources);
    }

    // The held weapon is holstered and put back with its rounds, its bullets in flight end,
    // and the new one is drawn with its own rounds once the holster animation has ended.
    [Fact]
    public void UsingAWeaponHolstersTheHeldOneFirst()
    {
        Play.Game();
        var player = Play.Find<Player>();
        var weapons = player.weaponController;
        System.Func<int> flying = () => Play.Object("Ak47").GetComponentsInChildren<SimpleBullet>(true).Length;
        Play.Type("place Player 750 0 750 45", "wait 1", "hold Fire1", "wait 0.3", "release Fire1");
        string left = player.AmmoTextCount.text;
        Assert.True(flying() > 0);

        Play.Type("press BackpackWindow UseItem 0", "wait 0.2");   // the pistol
        Assert.Equal("Ak47: " + left, player.backPack.ItemsText.text);
        Assert.Equal(TypeWeapon.Ak47, weapons.ActiveWeapon);   // still holstering
        Assert.True(flying() > 0);

        Play.Type("wait 0.3");
        Assert.Equal(TypeWeapon.Pistol, weapons.ActiveWeapon);
        Assert.Equal(0, flying());
        Assert.False(Play.Object("Ak47").activeSelf);
        Assert.True(Play.Object("Pistol").activeSelf);
        Play.Type("wait 0.5", "hold Fire1", "wait 0.1", "release Fire1");
        Assert.Equal("59", player.AmmoTextCount.text);
    }
}
