/*
 * Drives single methods of the game's managers on a loaded scene and pins their exact numbers.
 * Covers skill levels, achievement tiers, digit displays, result time, gage limits, item timers
 * and drop rates.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class RulesTest : Play
{
    [Fact]
    public void SkillLevelCyclesInThreesInSaveAndMatch()
    {
        Wait(F);
        GameData data = GameData.Instance();
        GameManager game = GameManager.Instance();
        // Each tuple is the level, attack time, attack power and point after one more SkillLevel
        // call. Point cycles 20, 30, 40, and power rises by one each time point wraps back to 20,
        // as at levels 4 and 7.
        var expected = new[] { (2, 7, 1, 30), (3, 8, 1, 40), (4, 8, 2, 20), (5, 9, 2, 30), (6, 10, 2, 40), (7, 6, 3, 20) };
        foreach ((int level, int time, int power, int point) in expected)
        {
            data.SkillLevel();
            game.SkillLevel();
            // The saved data and the match's manager must agree at every step.
            Assert.Equal((level, time, power, point), (data.skillLevel, data.skillAttackTime, data.skillAttackPower, data.skillPoint));
            Assert.Equal((level, time, power, point), (game.skillLevel, game.skillAttackTime, game.skillAttackPower, game.skillPoint));
        }
    }

    [Fact]
    public void AchievementsPayOneTierPerCall()
    {
        EndStage();
        GameData.Instance().totalGold = 100000;
        // Total gold of 100000 qualifies for at least two tiers, yet the first call reports only
        // ID_01 and the second ID_02.
        AchieveManager.Instance().AchieveTotalGold();
        Assert.Contains("ACHIEVEMENT_ID_01", Screen);
        Assert.DoesNotContain("ACHIEVEMENT_ID_02", Screen);
        AchieveManager.Instance().AchieveTotalGold();
        Assert.Contains("[social] achievement ACHIEVEMENT_ID_02", Screen);
        Assert.Equal(1500, GameData.Instance().goldData);
        Assert.True(GameData.Instance().GetACVar(2));
    }

    [Fact]
    public void ScoreAndEnergyDigitsFillTheirSlots()
    {
        Intro();
        Score score = Find("ScoreBonus").GetComponent<Score>();
        score.ScoreUI(12.5f);
        Assert.Equal("1250", Digits("ScoreBonus"));
        score.ScoreUI(2f);
        Assert.Equal("0200", Digits("ScoreBonus"));
        // Double gage at gage level 4: 1.1 + 4 * 0.05 is 1.3000001 in float.
        score.ScoreUI(GameData.Instance().skillGage + 4 * 0.05f);
        Assert.Equal("0130", Digits("ScoreBonus"));
        // After ScoreReset no slot has a sprite, so the digit string is empty.
        score.ScoreReset();
        Assert.Equal("", Digits("ScoreBonus"));
        Find("Energy").GetComponent<Energy>().EnergyUI(125f);
        Assert.Equal("125", Digits("Energy", 3));
        Assert.DoesNotContain("[error]", Screen);
    }

    [Fact]
    public void ResultTimeReadsMinutesAndSecondsAndGageIsClamped()
    {
        Wait(75f);
        ScoreManager.Instance().TimeResultProcess();
        Assert.Equal("01:15", Text("resultTime"));
        Assert.Equal(75.0, GameData.Instance().totalTime, 1);
        // Adding 2000 leaves the gage at its cap of 937, and subtracting 937 takes it to 0.
        ScoreManager.Instance().GageProcess(2000f);
        Assert.Equal("937", Text("gage"));
        ScoreManager.Instance().GageProcess(-937f);
        Assert.Equal("0", Text("gage"));
    }

    [Fact]
    public void PickingAnItemAgainRestartsItsTimeAndExpiryResetsTheDisplay()
    {
        PlayWithoutHero();
        // The second pick at 1.5 seconds restarts the timer. The effect is still on 1.5 seconds
        // later but gone 2.5 seconds later.
        Drop("DoubleScore", 0f);
        Wait(1.5f);
        Drop("DoubleScore", 0f);
        Wait(1.5f);
        Assert.True(GameManager.Instance().GetDoubleScoreUsing());
        Wait(1f);
        Assert.False(GameManager.Instance().GetDoubleScoreUsing());
        Assert.Equal("", Digits("ScoreBonus"));
        Assert.False(Find("ScoreBonus.x").activeSelf);
    }

    [Fact]
    public void DropRatesFollowHealthEachInItsOwnSlot()
    {
        Intro();
        Monster monster = Find("Monster00").GetComponent<Monster>();
        monster.HealthPointSetup(3);
        // Reads one private rate field by reflection, after health has been set to 3.
        float Rate(string field) => (float)typeof(Monster).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monster);
        Assert.Equal(100f, Rate("_goldRate"));
        Assert.Equal(7.65f, Rate("_goldbarRate"), 4);
        Assert.Equal(9f, Rate("_magneticRate"), 4);
        Assert.Equal(5.4f, Rate("_doubleGageRate"), 4);
        Assert.Equal(1.5f, Rate("_doubleScoreRate"), 4);
        Assert.Equal(1.55f, Rate("_heroBarrierRate"), 4);
        Assert.Equal(9.3f, Rate("_energyRate"), 4);
        Assert.Equal(7.7f, Rate("_soldierRate"), 4);
    }
}
