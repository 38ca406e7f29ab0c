/*
 * After an ad-paid stage end, Restart shows an interstitial and rebuilds the game manager in READY
 * with the result hidden, keeping the 2000 gold earned. A cold start then applies the saved
 * sound-off flags.
 */
using UnityEngine;
using Xunit;

public class RestartTest : Play
{
    [Fact]
    public void RestartReloadsTheSceneWithSavedGoldAndAColdStartKeepsSoundOff()
    {
        Launch();
        Click("SFXOFF");
        Click("BGMOFF");
        EndStage();
        Click("AdsBox");
        Click("AdsYes");
        GameManager before = GameManager.Instance();
        Click("Restart");
        Wait(1f);
        Assert.Contains("[ads] interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID shown and closed\n", Screen);
        // NotSame shows that the scene was rebuilt rather than the old manager reused.
        Assert.NotSame(before, GameManager.Instance());
        Assert.Equal(GAMESTATE.READY, GameManager.Instance().state);
        Assert.False(Find("Result").activeSelf);
        Assert.Equal(2000, GameData.Instance().goldData);

        // A cold start with music and effects saved off mutes them before the match begins.
        Restart();
        Wait(F);
        Assert.DoesNotContain("[error]", Screen);
        Assert.Equal(0f, AudioMain.Instance().AudioVolume);
        Assert.Equal(0f, AudioManager.Instance().AudioVolume);
        Assert.True(Find("BgmOff").activeSelf && Find("SoundOff").activeSelf);
    }
}
