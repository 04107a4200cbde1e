using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Survival in scene 1: hunger and radiation drain, radiation sources, the pause, a hit on the player.
public class SurvivalTests
{
    // Food falls 100 in 300 s; no food and full radiation cost 1 hp a second each; 0 hp is death.
    [Fact]
    public void HungerAndRadiationDrainHealthUntilDeath()
    {
        Play.Game();
        var player = Play.Find<Player>();
        Play.Type("wait 3");
        Assert.InRange(player.food, 98.9f, 99.1f);
        Assert.Equal(player.food / 100, Play.Find<Image>("Satiety").fillAmount, 3);

        player.food = 0; player.radiation = 100;
        Play.Type("wait 3");
        Assert.Equal(94, player.hp);   // 2 at once, then 2 a second
        Assert.Equal(0.94f, Play.Find<NiceFillBar>("HP").Value, 3);
        Assert.Equal(1, Play.Find<Image>("Radiation").fillAmount);

        player.hp = 1;
        Play.Type("wait 1.1");
        Assert.True(player.AreYouDie());
        Assert.True(Play.Object("LoseWindow").activeSelf);
        Assert.False(Play.Object("GameGUIWindows").activeSelf);
        Assert.InRange(Play.Find<EffectWindow>().DamageImage.color.a, 0.01f, 0.6f);   // darkening
    }

    // The source wakes within its radius + 15 (checked every 2 s); nearer its centre is faster.
    [Fact]
    public void RadiationGrowsNearerTheSourceAndFarSourcesSleep()
    {
        Play.Game();
        var player = Play.Find<Player>();
        var source = Play.Object("RadiationSource");
        var geiger = source.GetComponent<AudioSource>();
        Play.Type("wait 0.1");
        Assert.False(source.activeSelf);   // 50 units away

        Play.Type("place Player 750 0 710", "wait 2.1");
        Assert.True(source.activeSelf);
        Assert.Equal(0.5f, geiger.volume, 3);
        float r = player.radiation;
        Play.Type("wait 1");
        Assert.Equal(r + 10, player.radiation, 1);   // (1 - 10/20) * 20 / 50 a step

        Play.Type("place Player 750 0 705", "wait 1");
        Assert.Equal(r + 25, player.radiation, 1);
        Assert.Equal(0.75f, geiger.volume, 3);

        Play.Type("place Player 750 0 740", "wait 2.1");
        Assert.False(source.activeSelf);
    }

    // Pause shows its window, hides the HUD and stops game time; resume undoes it.
    [Fact]
    public void PauseStopsTheGameAndResumeRestartsIt()
    {
        Play.Game();
        var player = Play.Find<Player>();
        var day = Play.Find<DayNightController>();
        var night = Play.Find<NightCountText>();
        var enemies = Engine.ActiveComponents<BaseEnemy>();
        Play.Type("wait 1", "press GameGUIWindows PressPause");
        float food = player.food, time = day.TimeOfDay;
        var where = enemies.Select(e => e.transform.position).ToList();
        Play.Find<EffectWindow>().SayAboutNumberNight(0);   // shows the night text after 1 s of game time
        Play.Type("wait 3");
        Assert.True(Play.Object("PauseWindow").activeSelf);
        Assert.False(Play.Object("GameGUIWindows").activeSelf);
        Assert.Equal(0, Play.Find<CanvasGroup>("NavUI").alpha);
        Assert.Equal(food, player.food);
        Assert.Equal(time, day.TimeOfDay);
        Assert.Equal(where, enemies.Select(e => e.transform.position));
        Assert.Equal(-1, night.NumberText);
        Assert.Equal(0, night.anim.playbackTime);

        Play.Type("press PauseWindow PressResume", "wait 1.1");
        Assert.False(Play.Object("PauseWindow").activeSelf);
        Assert.True(Play.Object("GameGUIWindows").activeSelf);
        Assert.Equal(1, Play.Find<CanvasGroup>("NavUI").alpha);
        Assert.True(player.food < food);
        Assert.True(day.TimeOfDay > time);
        Assert.Equal(0, night.NumberText);
        Assert.Equal(1, night.anim.playbackTime);
    }

    // A hit lowers hp, the bar's fills follow in turn, the red flash fades; a fatal hit has no
    // flash, and a hit on the dead player is not a second death.
    [Fact]
    public void HitLowersHealthAndFlashesRed()
    {
        Play.Game();
        var player = Play.Find<Player>();
        var bar = Play.Find<NiceFillBar>("HP");
        var image = Play.Find<EffectWindow>().DamageImage;
        Play.Type("wait 1");
        player.gameObject.SendMessage("Damage", new object[] { 30f, player.transform });
        Assert.Equal(70, player.hp);
        Assert.Equal(0.7f, bar.Value, 3);
        Assert.Equal((1f, 0f), (image.color.r, image.color.g));
        Assert.InRange(image.color.a, 0.45f, 0.5f);
        Play.Type("wait 0.3");
        Assert.InRange(bar.main_fill.fillAmount, 0.71f, 0.99f);
        Assert.Equal(1, bar.aux_fill.fillAmount);
        Play.Type("wait 3");
        Assert.Equal(0.7f, bar.main_fill.fillAmount, 3);
        Assert.Equal(0.7f, bar.aux_fill.fillAmount, 3);
        Assert.Equal(0, image.color.a);

        int deaths = 0;
        player.SayMeWhenYouDie(u => deaths++);
        player.gameObject.SendMessage("Damage", new object[] { 80f, player.transform });
        Assert.Equal(0, player.hp);
        Assert.InRange(image.color.a, 0, 0.1f);   // no flash, only the start of the darkening
        Assert.True(Play.Object("LoseWindow").activeSelf);
        player.gameObject.SendMessage("Damage", new object[] { 5f, player.transform });
        Assert.Equal(1, deaths);
    }
}
