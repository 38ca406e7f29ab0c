/*
 * Checks the launch touch. It starts play with the hero tilted along the arrow and hides the arrow
 * and the first-play tutorial. Afterwards the trampoline follows the pointer but stops at plus or
 * minus 1.8. Bounce angles off the trampoline, walls and monsters are checked too.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTest : Play
{
    [Fact]
    public void PressLaunchesAlongArrowAndTrampolineFollowsPointerWithinWalls()
    {
        Intro();
        GameScene.Touch(5f);
        Wait(F);
        Assert.Equal(GAMESTATE.START, GameManager.Instance().state);
        Assert.Equal(20f, Hero.transform.eulerAngles.z, 3);
        Assert.False(GameManager.Instance().arrowClone.activeSelf);
        Assert.False(Find("TutorialStart").activeSelf);
        Assert.NotEqual("", PlayerPrefs.GetString("tutorialStart"));
        // The touch at x = 5 leaves the trampoline at 1.8, the right limit.
        Assert.Equal(1.8f, Trampoline.transform.position.x, 3);

        GameScene.Touch(-0.5f);
        Wait(F);
        Assert.Equal(-0.5f, Trampoline.transform.position.x, 3);
        GameScene.Touch(-9f);
        Wait(F);
        Assert.Equal(-1.8f, Trampoline.transform.position.x, 3);
        Assert.True(Hero.transform.position.y > -2.05f);
    }

    [Fact]
    public void HeroBouncesByLandingOffsetAndReflectsOffWallsAndMonsters()
    {
        Intro();
        GameScene.Touch(0f);
        Wait(F);
        Input.Release();

        // Landing 0.2 right of the trampoline's centre tilts the hero 36 degrees to the right, 0.2 left to the left.
        Assert.Equal(324f, Bounce(0.2f, -1.9f, 180f), 2);
        Assert.Equal(36f, Bounce(-0.2f, -1.9f, 180f), 2);
        Assert.Equal(60f, Bounce(2.1f, 0f, 300f), 2);
        Assert.Equal(150f, Bounce(0f, 2.45f, 30f), 2);

        // Below a monster: a vertical bounce; beside the last column: a side bounce. Both hit it.
        Monster monster = Monsters.First(m => m.name == "Monster04");
        Vector3 at = monster.transform.position;
        Assert.Equal(180f, Bounce(at.x, at.y - 0.4f, 0f), 2);
        Assert.Contains("[on] Monster04.hit\n", Screen);
        Assert.Equal(280f, Bounce(at.x + 0.6f, at.y - 0.05f, 80f), 2);
    }

    /// <summary>
    /// Places the hero with a given angle and waits up to 30 frames for the rotation to change.
    /// Returns the new angle, or the old one if no bounce happened in that time.
    /// </summary>
    float Bounce(float x, float y, float angle)
    {
        Put(Hero, x, y, angle);
        for (int i = 0; i < 30 && Hero.transform.eulerAngles.z == angle; i++) Wait(F);
        return Hero.transform.eulerAngles.z;
    }
}
