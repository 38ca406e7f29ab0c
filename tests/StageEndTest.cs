/*
 * Covers three ways a stage ends. Killing every monster lands the hero on a result screen with
 * score, best score, lines, time and achievements paid. A monster in the death zone ends it and
 * the king walks. The hero falling past the trampoline ends it too.
 */
using UnityEngine;
using Xunit;

public class StageEndTest : Play
{
    [Fact]
    public void AllDeadHeroFallsIntoResultScreenWithBestScoreAndAchievementsPaid()
    {
        Intro();
        foreach (Monster monster in Monsters) monster.HealthPointSetup(1);
        foreach (Monster monster in Monsters) monster.HealthPointProcess();
        Wait(2f);
        Assert.True(Find("Result").activeSelf);
        Assert.True(Find("Hero").GetComponent<Animator>().bools["HeroLanding"]);
        Assert.Equal("1000", Text("resultScore"));
        Assert.Equal("1000", Text("resultBestScore"));
        Assert.Equal("20", Text("resultLine"));
        Assert.Equal("00:04", Text("resultTime"));
        Assert.Equal("120", Text("gageCost"));
        Assert.True(Find("NewRanking").activeSelf);
        // A first score counts as a new best: it is reported to the leaderboard and NewRanking is
        // shown.
        Assert.Contains("[social] score 1000 reported to YOUR_LEADERBOARD_ID\n", Screen);
        Assert.Contains("[social] achievement ACHIEVEMENT_ID_28 100%\n", Screen);
        Assert.Contains("[social] achievement ACHIEVEMENT_ID_09 100%\n", Screen);
        Assert.Equal(1000 + long.Parse(Text("resultGold")), GameData.Instance().goldData);
        Assert.Equal(GameData.Instance().goldData.ToString(), Text("TotalGold"));
    }

    [Fact]
    public void MonsterInDeathZoneEndsStageAndKingWalksToHero()
    {
        EndStage();
        Assert.True(StageManager.Instance().stageEnd);
        Assert.Equal(GAMESTATE.END, GameManager.Instance().state);
        Assert.True(Find("Result").activeSelf);
        Assert.Contains("[sound] stageEnd\n", Screen);
        Assert.Equal("0", Text("resultScore"));
        float king = Find("King").transform.position.x;
        Wait(1f);
        // After the stage ends the king moves right and his wand is hidden.
        Assert.True(Find("King").transform.position.x > king);
        Assert.False(Find("KingWand").activeSelf);
    }

    [Fact]
    public void HeroFallingPastTrampolineEndsStage()
    {
        Launch();
        // The hero is placed below trampoline height at x = 1.5, heading straight down; within
        // half a second the stage ends with no lines scored.
        Put(Hero, 1.5f, -1.5f, 180f);
        Wait(0.5f);
        Assert.True(StageManager.Instance().stageEnd);
        Assert.True(Find("Result").activeSelf);
        Assert.Equal("0", Text("resultLine"));
    }
}
