/*
 * Drops a Soldier item with no hero in play. Checks that a cannon appears on the left and fires,
 * and that its soldier deals one hit, then falls with its collider off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CannonTest : Play
{
    [Fact]
    public void SoldierItemBringsCannonWhoseSoldierHitsAMonster()
    {
        PlayWithoutHero();
        foreach (Monster monster in Monsters) monster.HealthPointSetup(4);
        Drop("Soldier", 0f);
        Wait(0.3f);
        Cannon cannon = Engine.Components.OfType<Cannon>().Single(c => c.gameObject.activeSelf);
        Assert.True(cannon.transform.position.x < 3f);

        Wait(6f);
        Assert.Contains("[sound] cannon\n", Screen);
        // 20 monsters at 4 health make 80, so one soldier hit leaves 79.
        Assert.Equal(20 * 4 - 1, Monsters.Sum(m => m.healthPoint));
        Assert.True(cannon._soldier.GetComponent<Rigidbody2D>().gravityScale > 0f);
        Assert.False(cannon._soldier.GetComponent<Collider2D>().enabled);
    }
}
