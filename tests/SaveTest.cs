/*
 * Checks saved progress. Values written by SaveData survive a Restart. An older 40-flag
 * achievement dictionary gains flags 40 to 45. A save holding an unexpected type is refused with
 * an error, leaving gold at 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTest : Play
{
    /// <summary>
    /// Stores a value as BinaryFormatter bytes, Base64-encoded into a string under the given key.
    /// </summary>
    static void Save(string key, object value)
    {
        var stream = new MemoryStream();
        new BinaryFormatter().Serialize(stream, value);
        PlayerPrefs.SetString(key, Convert.ToBase64String(stream.ToArray()));
    }

    [Fact]
    public void ProgressOfEveryKindRoundTrips()
    {
        Wait(F);
        GameData data = GameData.Instance();
        data.goldData = 1234;
        data.soldierLevel = 3;
        data.totalTime = 75.5;
        data.buttonSFX = false;
        data.SetACVar(45, true);
        foreach (string key in new[] { "gold", "soldierLevel", "achieveTotalTime", "buttonSFX", "achieveConfirmVariable" }) data.SaveData(key);

        Restart();
        Wait(F);
        data = GameData.Instance();
        Assert.Equal(1234, data.goldData);
        Assert.Equal(3, data.soldierLevel);
        Assert.Equal(75.5, data.totalTime);
        Assert.False(data.buttonSFX);
        Assert.True(data.GetACVar(45));
        Assert.False(data.GetACVar(44));
    }

    [Fact]
    public void OlderSaveWithFlags0To39GetsFlags40To45()
    {
        // Flags 0 to 39, with only 39 set.
        Save("achieveConfirmVariable", Enumerable.Range(0, 40).ToDictionary(i => i, i => i == 39));
        Restart();
        Wait(F);
        Assert.DoesNotContain("[error]", Screen);
        Assert.True(GameData.Instance().GetACVar(39));
        Assert.False(GameData.Instance().GetACVar(40));
        Assert.False(GameData.Instance().GetACVar(45));
    }

    [Fact]
    public void BinderRefusesAForeignTypeInTheSave()
    {
        // A System.Version in place of gold must be rejected by the save binder, not loaded.
        Save("gold", new Version(1, 2));
        Restart();
        Wait(F);
        Assert.Contains("[error] SerializationException: Unexpected type in save data: System.Version", Screen);
        Assert.Equal(0, GameData.Instance().goldData);
    }
}
