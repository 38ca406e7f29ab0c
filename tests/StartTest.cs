/*
 * After the intro the hero waits on the trampoline with the arrow and tutorial shown, and each
 * monster's health matches its visible damage images. Once a launch has been made, a later cold
 * start no longer shows the tutorial.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTest : Play
{
    [Fact]
    public void IntroPutsHeroAndArrowOnTrampolineWithMonstersHealthSetAndTutorialOnFirstPlayOnly()
    {
        Intro();
        Assert.Equal(GAMESTATE.DEFAULT, GameManager.Instance().state);
        Assert.Contains("[on] CastleIN\n", Screen);
        Assert.Contains("[sound] kingAngry\n", Screen);
        Assert.Contains("[off] CastleIN\n", Screen);
        Assert.Equal(-2.05f, Hero.transform.position.y, 3);
        Assert.True(GameManager.Instance().arrowClone.activeSelf);
        Assert.True(Find("TutorialStart").activeSelf);
        Assert.All(Monsters, m => Assert.InRange(m.healthPoint, 1, 4));
        // A monster with health h shows h - 1 damage images, so 4 health shows 3.
        Assert.All(Monsters, m => Assert.Equal(m.healthPoint - 1, m.damageImage.Count(i => i.activeSelf)));
        Assert.Equal(20, StageManager.Instance().MonsterFullCount());

        GameScene.Touch(0f);
        Wait(F);
        Restart();
        Intro();
        Assert.Equal(GAMESTATE.DEFAULT, GameManager.Instance().state);
        Assert.False(Find("TutorialStart").activeSelf);
    }
}
