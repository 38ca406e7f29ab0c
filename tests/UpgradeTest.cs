/*
 * Buys a magnet upgrade with ad gold and checks the level, next cost, duration and the achievement
 * it pays. Then a buy with too little gold is refused, and the bought level and gold survive a
 * cold start.
 */
using UnityEngine;
using Xunit;

public class UpgradeTest : Play
{
    [Fact]
    public void UpgradeBuysWithEnoughGoldRefusesWithoutRaisesTheCostAndIsSaved()
    {
        EndStage();
        Click("AdsBox");
        Click("AdsYes");
        Click("OpenUpgrade");
        Wait(F);
        Assert.True(Find("magneticCost buy").activeSelf);

        Click("MagneticUpgrade");
        Assert.Contains("[sound] upgradeSuccess\n", Screen);
        Assert.Equal(2, GameData.Instance().magneticLevel);
        Assert.Equal("240", Text("magneticCost"));
        Assert.Equal("5.30sec", Text("magneticTime"));
        // Ten upgrade levels in all pay their achievement.
        Assert.Contains("TotalGold: 1880\n", Screen);
        Assert.Contains("[social] achievement ACHIEVEMENT_ID_40 100%\n", Screen);
        // The 2000 from the ad minus the 120 cost gives the 1880 shown, and the achievement's 1000
        // makes 2880.
        Assert.Equal(2880, GameData.Instance().goldData);

        GameData.Instance().goldData = 100;
        Click("MagneticUpgrade");
        Assert.Contains("[sound] upgradeFail\n", Screen);
        Assert.Equal(2, GameData.Instance().magneticLevel);
        Assert.Equal(100, GameData.Instance().goldData);

        Restart();
        Wait(F);
        Assert.Equal(2, GameData.Instance().magneticLevel);
        Assert.Equal(2880, GameData.Instance().goldData);
    }
}
