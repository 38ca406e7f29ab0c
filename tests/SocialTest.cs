/*
 * The Leaderboard, Achievement and Facebook buttons log the score and achievement data they send.
 * An achievement reached while signed out is not reported, and its reward is paid on a later
 * signed-in upgrade.
 */
using UnityEngine;
using Xunit;

public class SocialTest : Play
{
    [Fact]
    public void LeaderboardAchievementsAndFacebookCarryTheGamesData()
    {
        Wait(F);
        ScoreManager.Instance().ScoreProcess(1234f);
        EndStage();
        Click("Leaderboard");
        Assert.Contains("[social] leaderboard YOUR_LEADERBOARD_ID: best score 1234\n", Screen);
        Assert.False(Find("NewRanking").activeSelf);
        Click("Achievement");
        Assert.Contains("[social] achievements: ACHIEVEMENT_ID_28\n", Screen);
        Click("PostingToMyFacebook");
        Assert.Contains("[facebook] login\n", Screen);
        Assert.True(Find("PostingButton2").activeSelf);
        Click("ShowShareDialog");
        Assert.Contains("name=My Best Score : 1234!!!", Screen);
    }

    [Fact]
    public void AchievementReachedWhileSignedOutStaysUnclaimedUntilPaid()
    {
        Social.localUser.authenticated = false;
        EndStage();
        GameData.Instance().goldData = 1000;
        Click("OpenUpgrade");
        Wait(F);
        Click("MagneticUpgrade");
        Assert.DoesNotContain("[social] achievement", Screen);
        Social.localUser.authenticated = true;
        Click("MagneticUpgrade");
        Assert.Contains("[social] achievement ACHIEVEMENT_ID_40 100%\n", Screen);
        // Start with 1000, pay 120 and then 240 for two upgrades, then receive 1000 for the
        // achievement.
        Assert.Equal(1000 - 120 - 240 + 1000, GameData.Instance().goldData);
    }
}
