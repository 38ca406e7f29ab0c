/*
 * Checks the rewarded-ad offer on the result screen. Accepting it pays gold and counts one view,
 * the next offer doubles, and declining leaves gold unchanged and brings back the present button.
 */
using Xunit;

public class AdTest : Play
{
    [Fact]
    public void AdRewardGrowsWithEachAdIsPaidAfterItAndNoCloses()
    {
        EndStage();
        Click("AdsBox");
        Assert.True(Find("PresentUI").activeSelf);
        Assert.False(Find("Present").activeSelf);
        Assert.Equal("Want to get 2000 Gold?\n(See Advertisement)", Text("PresentUI label"));
        Click("AdsYes");
        Assert.Contains("[unity ads] video shown, game paused meanwhile\nTotalGold: 2000\n", Screen);
        Assert.Equal(2000, GameData.Instance().goldData);
        Assert.Equal(1, GameData.Instance().iSawUnityAds);
        // After three seconds the reward label has been logged and its AdGold clone no longer
        // exists.
        Wait(3f);
        Assert.Contains("AdGold label: + 2000\n", Screen);
        Assert.Null(Find("AdGold(Clone)"));

        // After one view the offer reads 4000, double the first; declining it must leave the 2000
        // already paid.
        Click("AdsBox");
        Assert.Equal("Want to get 4000 Gold?\n(See Advertisement)", Text("PresentUI label"));
        Click("AdsNo");
        Assert.True(Find("Present").activeSelf && Find("PresentClick").activeSelf);
        Assert.False(Find("PresentUI").activeSelf);
        Assert.Equal(2000, GameData.Instance().goldData);
    }
}
