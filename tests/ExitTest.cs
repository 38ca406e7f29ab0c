/*
 * Covers the Escape exit dialog. It pauses play, and the Play button cannot resume under it. No
 * resumes only if play was running before, and Yes quits. No reopens the upgrade panel only when
 * the dialog had hidden it.
 */
using UnityEngine;
using Xunit;

public class ExitTest : Play
{
    /// <summary>
    /// Presses Escape once, then waits a frame so the scripts read the key.
    /// </summary>
    void Escape()
    {
        Input.Key(KeyCode.Escape);
        Wait(F);
    }

    [Fact]
    public void EscapeOpensExitDialogThatHoldsThePauseUntilNoAndYesQuits()
    {
        Launch();
        Escape();
        Assert.True(Find("ExitPanel").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Click("GamePlay");
        Assert.Equal(0f, Time.timeScale);
        Click("GamePause");
        Assert.False(Find("BtnPlay").activeSelf);
        Click("GameExitNo");
        Assert.False(Find("ExitPanel").activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // Escape over a manual pause: No must keep the game paused, with its pause text shown.
        Click("GamePause");
        Escape();
        Click("GameExitNo");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find("TextPause").activeSelf);

        Escape();
        Click("GameExitYes");
        Assert.True(Engine.quit);
        Assert.True(Find("WaitAFewSeconds").activeSelf);
    }

    [Fact]
    public void ExitNoBringsBackTheUpgradePanelOnlyWhenExitHidIt()
    {
        EndStage();
        Click("OpenUpgrade");
        Escape();
        Assert.False(Find("ResultUpgradePanel").activeSelf);
        Click("GameExitNo");
        Assert.True(Find("ResultUpgradePanel").activeSelf);

        Click("OpenScore");
        Escape();
        Click("GameExitNo");
        Assert.False(Find("ResultUpgradePanel").activeSelf);
    }
}
