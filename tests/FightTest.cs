/*
 * Runs without the hero and hits monsters directly. Checks damage images, kill score, the line and
 * gage counts, the double score and double gage items, and the other monsters stepping down.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTest : Play
{
    [Fact]
    public void HitsRemovePartsKillsScoreCountLinesChargeGageAndMonstersStepDown()
    {
        PlayWithoutHero();
        Monster first = Monsters[0], second = Monsters[1], other = Monsters[2], last = Monsters[3];
        float y = other.transform.position.y;
        first.HealthPointSetup(3);
        second.HealthPointSetup(3);

        // With 3 health one hit leaves 2: the first damage image stays shown and the second plays
        // its break animation.
        first.HealthPointProcess();
        Wait(0.25f);
        Assert.Equal(2, first.healthPoint);
        Assert.True(first.damageImage[0].activeSelf);
        Assert.False(first.damageImage[1].activeSelf);
        Assert.Equal("Monster_PartsDamage", first.damageImage[1].GetComponent<Animation>().played);
        Wait(0.5f);
        Assert.True(first.damageParticle.activeSelf);
        Kill(first);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal("150", Text("score"));
        Assert.Equal("1", Text("line"));
        Assert.Equal("60", Text("gage"));
        Assert.Equal(1, StageManager.Instance().MonsterDeathCount());
        Assert.Contains("[on] Gold\n", Screen);

        // With double score on, the second kill is worth 180 and takes the score from 150 to 330.
        GameManager.Instance().SetDoubleScoreItemCheck(true);
        Kill(second);
        Assert.Equal("330", Text("score"));
        Assert.Equal("2", Text("line"));

        last.HealthPointSetup(2);
        GameManager.Instance().SetDoubleGageItemCheck(true);
        // Three hits on 2 health: the extra hit after death still raises the line count by one
        // only, from 2 to 3.
        for (int hit = 0; hit < 3; hit++) last.HealthPointProcess();
        Wait(1f);
        Assert.Equal("3", Text("line"));
        Assert.Equal("166", Text("gage"));

        Wait(10f);
        Assert.Equal(y - 0.27f, other.transform.position.y, 3);
    }
}
