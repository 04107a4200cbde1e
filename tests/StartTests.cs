using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    // The start as the README gives it: Play in the menu, ten seconds of the game, the screen.
    [Fact]
    public void PlayStartsTheGameWithItsHudEnemiesAndWeather()
    {
        Play.Game();
        Play.Type("wait 10", "show");
        Assert.Contains("AmmoText: \"90\"", Play.Printed);
        Assert.Contains("HP: value 1.00", Play.Printed);
        Assert.Contains("Radiation: fill 0.00", Play.Printed);
        Assert.Contains("Satiety: fill 0.97", Play.Printed);
        Assert.Contains("bGetResources: button", Play.Printed);
        var enemies = Engine.ActiveComponents<BaseEnemy>();
        Assert.Equal(11, enemies.Count);
        Assert.Equal(0.002f, RenderSettings.fogDensity);
    }
}
