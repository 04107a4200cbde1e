/*
 * Saves a PlayerSaveData under "Data", restarts with the same prefs file through Play.Menu(fresh:
 * false), and reads each field back, including the nested backpack entry and the Resources list.
 * DeleteAll must then leave no save behind.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveControllerTests
{
    [Fact]
    public void SavedDataIsReadBackAfterTheProgramStartsAgain()
    {
        Play.Menu();
        Assert.True(SaveController.IsFirstPlay);
        var data = new PlayerSaveData {
            PlayerPosition = new Vector3(1, 2, 3), PlayerRotation = new Vector3(0, 90, 0),
            PlayerHP = 55, PlayerSatiety = 44, PlayerRadiation = 33,
            backpack = new List<BackpackObjectForSave> { new BackpackObjectForSave(new BackpackObject(Tags.Shotgun, 12)) },
            Resources = new List<int> { 0, 4 },
        };
        // The file is new and empty before this call, so HasSaveGame after the restart comes from
        // this save.
        SaveController.SavePrefData("Data", data);

        Play.Menu(fresh: false);
        Assert.True(SaveController.HasSaveGame());
        var read = SaveController.LoadPrefData<PlayerSaveData>("Data");
        Assert.Equal(new Vector3(1, 2, 3), read.PlayerPosition);
        Assert.Equal(90, read.PlayerRotation.y);
        Assert.Equal(new[] { 55f, 44f, 33f }, new[] { read.PlayerHP, read.PlayerSatiety, read.PlayerRadiation });
        Assert.Equal(Tags.Shotgun, read.backpack[0].type);
        Assert.Equal(12, read.backpack[0].Value);
        Assert.Equal(new List<int> { 0, 4 }, read.Resources);

        SaveController.DeleteAll();
        Assert.False(SaveController.HasSaveGame());
    }
}
