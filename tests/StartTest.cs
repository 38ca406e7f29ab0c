using System.Linq;
using UnityEngine;
using Xunit;

public class StartTest : Play
{
    [Fact]
    public void IntroPutsHeroAndArrowOnTrampolineWithMonstersHealthSet()
    {
        Intro();
        Assert.Equal(GAMESTATE.DEFAULT, GameManager.Instance().state);
        Assert.Contains("[on] CastleIN", Screen);
        Assert.Contains("[off] CastleIN", Screen);
        Assert.Equal(-2.05f, GameManager.Instance().heroClone.transform.position.y, 3);
        Assert.True(GameManager.Instance().arrowClone.activeSelf);
        Assert.True(Find("TutorialStart").activeSelf);
        foreach (Monster monster in Engine.Components.OfType<Monster>())
            Assert.InRange(monster.healthPoint, 1, 4);
        Assert.Equal(20, StageManager.Instance().MonsterFullCount());
    }
}
