/*
 * Tests Health and Shield together on one "player" object whose "[Shield]" child has a
 * SpriteRenderer. The constructor records each OnHit damage value and counts OnDeath calls. It
 * steps the engine once so both components start before any test hits.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HealthTests : EngineTest
{
    readonly Health health;
    readonly Shield shield;
    readonly List<float> hits = new List<float>();
    int deaths;

    public HealthTests()
    {
        var go = new GameObject("player");
        new GameObject("[Shield]", typeof(SpriteRenderer)).transform.SetParent(go.transform);
        shield = go.AddComponent<Shield>();
        health = go.AddComponent<Health>();
        health.max = 10;
        health.OnHit += (h, dmg) => hits.Add(dmg);
        health.OnDeath += h => deaths++;
        Step();
    }

    [Fact]
    public void ShieldAbsorbsAndPassesTheRestThrough()
    {
        // A shield of 3 takes all of the 2-point hit and 1 point of the 5-point hit. OnHit
        // therefore reports only the 4 and the 1 that pass through, and cur goes 10 → 6 → 5.
        shield.ArmShield(3);
        health.Hit(2, null);
        Assert.Equal(10, health.cur);
        Assert.Empty(hits);
        health.Hit(5, null);
        health.Hit(1, null);
        Assert.Equal(new[] { 4f, 1f }, hits);
        Assert.Equal(5, health.cur);
    }

    [Fact]
    public void DiesOnEveryHitAtOrBelowZero()
    {
        health.Hit(9, null);
        Assert.Equal(0, deaths);
        health.Hit(1, null);
        Assert.Equal(1, deaths);
        // A hit taken at zero health still raises OnDeath, so deaths goes on counting past the
        // first.
        health.Hit(1, null);
        Assert.Equal(2, deaths);
    }
}
