/*
 * A full skill gage switches to SKILL, and the hero jumps onto a different monster for each
 * attack. Then the gage empties and play returns to START. Other cases: a gage filled by the final
 * kill ends the stage, and attacks are capped by the number of monsters left.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SkillTest : Play
{
    /// <summary>
    /// Counts the distinct monsters named in skill-hit log lines, so a monster hit twice counts
    /// once.
    /// </summary>
    int SkillHits => Regex.Matches(Screen, @"\[on\] (Monster\d\d)\.skillHit").Select(m => m.Groups[1].Value).Distinct().Count();
    /// <summary>
    /// The number of HeroSkill triggers the hero's animator received, one per jump.
    /// </summary>
    int Jumps => Find("Hero").GetComponent<Animator>().triggers.Count(t => t == "HeroSkill");

    void WaitForSkillEnd()
    {
        // Waits frame by frame until the state leaves SKILL, giving up after 600 frames.
        for (int i = 0; i < 600 && GameManager.Instance().state == GAMESTATE.SKILL; i++) Wait(F);
    }

    [Fact]
    public void FullGageJumpsHeroOntoDistinctEnemiesThenRestoresGageAndState()
    {
        Launch();
        foreach (Monster monster in Monsters) monster.HealthPointSetup(4);
        SkillManager.Instance().SkillGageProcess(1000f);
        Assert.Equal(GAMESTATE.SKILL, GameManager.Instance().state);
        Assert.True(Find("SkillGageFull").activeSelf);
        Assert.Equal("937", Text("gage"));

        WaitForSkillEnd();
        Assert.Equal(GAMESTATE.START, GameManager.Instance().state);
        Assert.Equal(6, Jumps);
        Assert.Equal(6, SkillHits);
        // 20 monsters at 4 health make 80, and six skill hits on six different monsters leave 74.
        Assert.Equal(20 * 4 - 6, Monsters.Sum(m => m.healthPoint));
        Assert.Equal("0", Text("gage"));
        Assert.Equal(0f, Find("SkillGage").transform.localScale.x);
        Assert.False(Find("SkillGageFull").activeSelf);
        Assert.True(GameManager.Instance().GetTrampolineMove());
    }

    [Fact]
    public void GageFilledByTheLastKillEndsTheStageAfterTheSkill()
    {
        Intro();
        foreach (Monster monster in Monsters) monster.HealthPointSetup(1);
        Monster last = Monsters[0];
        foreach (Monster monster in Monsters.Skip(1)) monster.HealthPointProcess();
        Wait(1f);
        // The last kill now overfills the gage; with no monsters left, the skill makes no jumps
        // and the stage ends.
        GameManager.Instance().skillPoint = 1000;
        last.HealthPointSetup(1);
        last.HealthPointProcess();
        Wait(1f);
        Assert.Equal(GAMESTATE.SKILL, GameManager.Instance().state);

        Wait(4f);
        Assert.Equal(0, Jumps);
        Assert.Equal("0", Text("gage"));
        Assert.True(StageManager.Instance().stageEnd);
        Assert.True(Find("Result").activeSelf);
    }

    [Fact]
    public void AttacksNoMoreTimesThanThereAreEnemiesAfterAnInMatchLevelUp()
    {
        Launch();
        foreach (Monster monster in Monsters) monster.HealthPointSetup(4);
        foreach (Monster monster in Monsters.Skip(6)) monster.gameObject.SetActive(false);
        GameManager.Instance().SkillLevel();
        Assert.Equal(7, GameManager.Instance().skillAttackTime);
        SkillManager.Instance().SkillGageProcess(1000f);
        WaitForSkillEnd();
        Assert.Equal(6, Jumps);
        Assert.Equal(6, SkillHits);
        Assert.Equal(6 * 4 - 6, Monsters.Sum(m => m.healthPoint));
    }
}
