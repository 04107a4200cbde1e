/*
 * Checks the menu scene through Play.Menu, which starts the program with a save file of its own,
 * or with fresh set to false reloads the same file as a restart would. Sound state is read from
 * the bSound sprite's name and from AudioListener.volume. Play, quit, the store links and save
 * clearing are pressed through commands and checked through printed output, Engine.QuitRequested
 * and SaveController.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene 0: sound, Play, quit, store links, clearing saves.
public class MenuTests
{
    /// <summary>
    /// Play.Object throws if bSound is missing.
    /// </summary>
    static string SoundSprite => Play.Object("bSound").GetComponent<Image>().sprite.name;

    [Fact]
    public void SavedMuteOpensMutedAndStaticDataIsSetUpOnce()
    {
        Play.Menu();
        // The restart that follows with the same file must pick up the saved 0 and open muted.
        PlayerPrefs.SetFloat("Sound", 0);
        Play.Menu(fresh: false);
        Assert.Equal("SoundOff", SoundSprite);
        Assert.Equal(0, AudioListener.volume);
        // Assert.Same after PressPlay shows that entering the game keeps the same playerSaveData
        // object.
        var data = StaticData.playerSaveData;
        Play.Type("press MainController PressPlay", "wait 0.04");
        Assert.Same(data, StaticData.playerSaveData);
    }

    [Fact]
    public void SoundButtonTogglesAndIsKeptOverARestart()
    {
        Play.Menu();
        Play.Type("press MainWindow Press_bSound");
        Assert.Equal("SoundOff", SoundSprite);
        Assert.Equal(0, AudioListener.volume);
        Play.Menu(fresh: false);
        Assert.Equal("SoundOff", SoundSprite);
        Play.Type("press MainWindow Press_bSound");
        Assert.Equal("SoundOn", SoundSprite);
        // Unmuting restores GetDefaultSound, and after a restart the volume reads 1.
        Assert.Equal(SaveController.GetDefaultSound, AudioListener.volume);
        Play.Menu(fresh: false);
        Assert.Equal("SoundOn", SoundSprite);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void PlayShowsLoadingThenStartsTheGame()
    {
        Play.Menu();
        Play.Type("press MainController PressPlay", "show");
        // Play.Printed holds what the show command printed.
        Assert.Contains("[LoadingWindow] \"Loading...\"", Play.Printed);
        Assert.DoesNotContain("[MainWindow]", Play.Printed);
        Play.Type("wait 0.04");
        Assert.Equal("90", Play.Find<Player>().AmmoTextCount.text);
        Assert.DoesNotContain(Engine.AllObjects, o => o.name == "MainController");
    }

    [Fact]
    public void BothCloseButtonsQuit()
    {
        foreach (var press in new[] { "press MainController PressClose", "press MainWindow Press_bClose" })
        {
            Play.Menu();
            Play.Type(press);
            // press names the failing button in the message.
            Assert.True(Engine.QuitRequested, press);
        }
    }

    [Fact]
    public void StoreLinksGoToOpenURL()
    {
        Play.Menu();
        Play.Type("press MainWindow PressRateUs", "press MainWindow PressMoreGames");
        Assert.Contains("OpenURL: market://details?id=", Play.Printed);
        Assert.Contains("OpenURL: market://search?q=pub:", Play.Printed);
    }

    [Fact]
    public void ClearingSavesStartsANewGame()
    {
        foreach (var clear in new[] { "press MainController ClearAll", "press MainGameSceneController DeleteSaves" })
        {
            Play.Game();
            // The pickup ahead is taken, and quit saves through the focus loss that Play sends.
            Play.Type("press Player PressButtonGetResources", "wait 0.02", "quit");
            Play.Game(fresh: false);
            Assert.Equal("0", Play.Find<Player>().AmmoTextCount.text);   // a load holds no weapon
            // ClearAll is pressed in the menu, so that case restarts into it; DeleteSaves is
            // pressed in the game scene that is still open.
            if (clear.Contains("ClearAll")) Play.Menu(fresh: false);
            Play.Type(clear);
            Assert.False(SaveController.HasSaveGame());
            Play.Game(fresh: false);
            // A cleared save starts a new game: 90 rounds and the AK-47 pickup back in place.
            Assert.Equal("90", Play.Find<Player>().AmmoTextCount.text);
            Assert.True(Play.Object("PickupAk47").activeSelf);
        }
    }
}
