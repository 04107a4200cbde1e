using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeatherTests
{
    // 25: the first scenario at once; the next blends in and its time starts after the blend; a storm
    // flashes bolts from the cloud mesh at gaps of up to 2 s and stops when it ends; rain's sound follows.
    [Fact]
    public void ScenariosStartBlendAndStormFlashes()
    {
        Play.Game();
        Random.InitState(7);
        var clear = Play.Find<BasicWeatherScenario>("Clear");
        var storm = Play.Find<BasicWeatherScenario>("Stormy");
        var rain = Play.Find<MyRainScript>("Rain");
        var sound = Play.Find<AudioSource>("Rain");
        var flash = Play.Object("Flash");
        Assert.Equal(clear.FogDensity, RenderSettings.fogDensity);
        Assert.Equal(clear.SkyColor, Play.Find<Renderer>("Sky").material.color);
        Assert.Equal(clear.CloudSpeed, Play.Find<DayNightController>().cloudRotationSpeed);
        Assert.False(sound.isPlaying);

        Play.Type("wait 90");
        var next = Play.Find<BasicWeatherScenario>("Foggy").TimeLeft == 90 ? Play.Find<BasicWeatherScenario>("Foggy") : storm;
        Assert.Equal(500 * next.RainIntensity, rain.RainParticles.emissionRate);
        Assert.False(next.IsStarted);
        Assert.InRange(RenderSettings.fogDensity, clear.FogDensity + 1e-4f, next.FogDensity - 1e-4f);
        Play.Type("wait 20");
        Assert.True(next.IsStarted);
        Assert.InRange(next.TimeLeft, 80, 89);
        Assert.Equal(next.FogDensity, RenderSettings.fogDensity);
        Assert.Equal(next.RainIntensity, sound.volume, 2);

        for (int i = 0; i < 1000 && !storm.IsStarted; i++) Play.Type("wait 1");
        float dark = 0, longestDark = 0; int flashFrames = 0;
        while (storm.IsStarted)
        {
            Play.Type("wait 0.02");
            dark = flash.activeSelf ? 0 : dark + 0.02f;
            longestDark = Mathf.Max(longestDark, dark);
            if (flash.activeSelf) flashFrames++;
        }
        Assert.True(flashFrames > 20);
        Assert.InRange(longestDark, 0.5f, 2.05f);
        var bolt = Play.Find<LineRenderer>("Bolt").positions;
        Assert.Equal(new Vector3(0, 21, 0), bolt[0]);
        Assert.Equal(3.75f, bolt[1].y);
        Play.Type("wait 1");
        for (int i = 0; i < 250; i++) { Play.Type("wait 0.02"); Assert.False(flash.activeSelf); }
    }

    // 26: clouds turn at the scenario's speed, the day runs at daySpeedMultiplier, each night is
    // announced a second after it begins, and the morning after the last the win window opens.
    [Fact]
    public void NightsAreAnnouncedAndTheLastEndsInAWin()
    {
        Play.Game();
        var day = Play.Find<DayNightController>();
        var text = Play.Find<Text>("NightCountText");
        float yaw = day.Clouds.localEulerAngles.y, time = day.TimeOfDay;
        StaticData.daySpeedMultiplier = 20;   // a day of 24 s
        try
        {
            Play.Type("wait 1");
            Assert.Equal(yaw + day.cloudRotationSpeed, day.Clouds.localEulerAngles.y, 2);
            Assert.Equal(time + 20f / 480, day.TimeOfDay, 3);
            while (day.TimeOfDay < 0.75f) Play.Type("wait 0.02");
            Play.Type("wait 0.9");
            Assert.Equal("", text.text);
            Play.Type("wait 0.2");
            Assert.Equal("Night 1", text.text);
            Play.Type("wait 72");
            Assert.Equal("Night 4", text.text);
            Play.Type("wait 24");
            Assert.Equal("Last Night", text.text);
            Assert.False(Play.Object("WinWindow").activeSelf);
            Play.Type("wait 6");
            Assert.True(Play.Object("WinWindow").activeSelf);
            Assert.False(Play.Object("GameGUIWindows").activeSelf);
        }
        finally { StaticData.daySpeedMultiplier = 1; }
    }

    // A dead player wins nothing: the nights stop with his death.
    [Fact]
    public void NightsStopWhenThePlayerDies()
    {
        Play.Game();
        var player = Play.Find<Player>();
        StaticData.daySpeedMultiplier = 20;
        try
        {
            player.SendMessage("Damage", new object[] { 200f, player.transform });
            Play.Type("wait 130");
            Assert.True(Play.Object("LoseWindow").activeSelf);
            Assert.False(Play.Object("WinWindow").activeSelf);
            Assert.Equal("", Play.Find<Text>("NightCountText").text);
        }
        finally { StaticData.daySpeedMultiplier = 1; }
    }
}
