/*
 * Drops one item of every kind at trampoline height with no hero in play and checks each effect.
 * The timed effects end within two seconds while the magnet lasts longer. The magnet pulls in gold
 * dropped to one side until it too expires.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTest : Play
{
    /// <summary>
    /// One tag per item kind; Drop takes the first inactive pooled item with that tag.
    /// </summary>
    static readonly string[] Kinds =
        { "Gold", "GoldBar", "Magnetic", "DoubleGage", "DoubleScore", "HeroBarrier", "FloorBarrier", "Energy", "SkillLevel", "Soldier" };

    [Fact]
    public void EachCaughtItemGivesItsEffectUntilItsTimeRunsOutAndTheMagnetPulls()
    {
        PlayWithoutHero();
        GameManager game = GameManager.Instance();
        foreach (string kind in Kinds) Drop(kind, 0f);
        Wait(0.3f);
        Assert.Equal("110", Text("gold"));
        Assert.Equal("Item_Effect", Find("ItemEffect").GetComponent<Animation>().played);
        Assert.NotNull(Find("ItemEffect").GetComponent<SpriteRenderer>().sprite);
        Assert.True(game.GetMagneticUsing() && game.GetDoubleGageUsing() && game.GetDoubleScoreUsing());
        Assert.True(game.GetHeroBarrierUsing());
        Assert.True(game.GetFloorBarrierUsing());
        Assert.True(Find("MagnetRing").activeSelf);
        Assert.True(Find("Barrier_Floor").activeSelf);
        // Bonus displays show the multiplier in four digits, so "0115" is 1.15 and "0120" is 1.2.
        Assert.Equal("0115", Digits("GageBonus"));
        Assert.Equal("0120", Digits("ScoreBonus"));
        Assert.True(Find("Energy.plus").activeSelf);
        Assert.Equal("5", Digits("Energy", 1));
        Assert.Equal("2", Text("skill"));
        Assert.Equal(2, game.skillLevel);
        Cannon cannon = Engine.Components.OfType<Cannon>().Single(c => c.gameObject.activeSelf);
        cannon.gameObject.SetActive(false);

        Wait(2f);
        Assert.False(game.GetDoubleScoreUsing() || game.GetDoubleGageUsing() || game.GetFloorBarrierUsing());
        Assert.False(Find("ScoreBonus.dot").activeSelf);
        Assert.False(Find("Barrier_Floor").activeSelf);
        Assert.True(game.GetMagneticUsing());
        Assert.False(Find("Energy.icon").activeSelf || Find("Energy.plus").activeSelf);
        Assert.Null(Find("ItemEffect").GetComponent<SpriteRenderer>().sprite);

        // Gold dropped at x = 2 and y = -1 is still collected while the magnet is on, taking gold
        // from 110 to 120.
        Drop("Gold", 2f, -1f);
        Wait(0.8f);
        Assert.Equal("120", Text("gold"));
        Wait(4f);
        Assert.False(game.GetMagneticUsing());
        // Once the magnet has expired, the same drop at trampoline height is not collected: the
        // item only deactivates.
        GameObject missed = Drop("Gold", 2f);
        Wait(1f);
        Assert.False(missed.activeSelf);
        Assert.Equal("120", Text("gold"));
    }
}
