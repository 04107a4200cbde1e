using UnityEngine;
using Xunit;

// The backpack's rules: one entry a kind, and what using each kind of item does.
public class BackpackTests
{
    [Fact]
    public void HoldsOneEntryPerKindAndUsesEachKind()
    {
        Play.Game();
        var player = Play.Find<Player>();
        var pack = player.backPack;
        pack.AddItem(new BackpackObject(Tags.Conserve, 30));
        pack.AddItem(new BackpackObject(Tags.Conserve, 20));
        pack.AddItem(new BackpackObject(Tags.Aid, 30));
        pack.AddItem(new BackpackObject(Tags.RadiationCure, 50));
        Assert.Equal("Pistol: 60\nConserve: 50\nAid: 30\nRadiationCure: 50", pack.ItemsText.text);

        player.food = 70; player.hp = 50; player.radiation = 20;
        pack.UseItem(1);
        pack.UseItemFromCode(new BackpackObject(Tags.Aid, 0));
        pack.UseItemFromCode(new BackpackObject(Tags.RadiationCure, 0));
        Assert.Equal(100, player.food);
        Assert.Equal(80, player.hp);
        Assert.Equal(0, player.radiation);

        // A weapon: the held AK-47 goes back with its rounds, the pistol's rounds become the ammo.
        pack.UseItem(0);
        Assert.Equal("Ak47: 90", pack.ItemsText.text);
        Assert.Equal("60", player.AmmoTextCount.text);
    }

    // A weapon tapped while the held one is still being holstered stays in the backpack.
    [Fact]
    public void AWeaponTappedDuringASwapStaysInTheBackpack()
    {
        Play.Game();
        var pack = Play.Find<Player>().backPack;
        Play.Type("press BackpackWindow UseItem 0", "wait 0.1", "press BackpackWindow UseItem 0", "wait 2");
        Assert.Equal("Ak47: 90", pack.ItemsText.text);
        Assert.Equal("60", Play.Find<Player>().AmmoTextCount.text);
    }
}
