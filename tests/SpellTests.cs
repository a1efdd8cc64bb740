/*
 * Tests of the rune-and-summon flow: runes typed with Q, W and E fill the wizard's slots and HUD
 * icons, Tab casts, and the genie's stats and charges come from the rune pattern. Type and Summon
 * from Play rebuild the level and feed keys one frame each. Summon also waits until the genie is
 * active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class SpellTests
{
    /// <summary>
    /// GetRuneNo is passed as a method group, reading each slot from 0 up to the max rune count.
    /// </summary>
    static int[] Runes() => Enumerable.Range(0, Get<SpellController>("Wizard").GetMaxRuneCount()).Select(Get<SpellController>("Wizard").GetRuneNo).ToArray();

    [Fact]
    public void RunesFillTheSlotsShowOnTheHudAndSpawnTheirEffects()
    {
        // Q, W and E become runes 1, 2 and 3. The three icons sit at -50, 0 and 50, and each
        // effect is tinted green, blue or red at the wizard's position.
        Type(KeyCode.Q, KeyCode.W, KeyCode.E);
        Assert.Equal(new[] { 1, 2, 3 }, Runes());
        Image[] icons = All("RuneIcon(Clone)").Select(o => o.GetComponent<Image>()).ToArray();
        Assert.Equal(new[] { "Rune1", "Rune2", "Rune3" }, icons.Select(i => i.sprite.name));
        Assert.Equal(new[] { -50f, 0, 50 }, icons.Select(i => i.rectTransform.anchoredPosition.x));
        GameObject[] effects = All("RuneEffect(Clone)");
        Assert.Equal(new[] { Color.green, Color.blue, Color.red }, effects.Select(e => e.GetComponentsInChildren<ParticleSystem>()[0].startColor));
        Assert.All(effects, e => Near(0, (e.transform.position - At("Wizard")).magnitude));

        // With every slot full, a new rune drops the oldest and goes last: [1,2,3] becomes
        // [2,3,1].
        Run(1, KeyCode.Q);
        Assert.Equal(new[] { 2, 3, 1 }, Runes());
        // All four effects still exist 290 frames later and are gone after 20 more.
        Run(290);
        Assert.Equal(4, All("RuneEffect(Clone)").Length);
        Run(20);
        Assert.Empty(All("RuneEffect(Clone)"));
    }

    [Fact]
    public void CastingOnTheGroundSummonsTheGenieWithPowersFromTheRunes()
    {
        Type(KeyCode.Q, KeyCode.W, KeyCode.E);
        // Casting freezes the wizard: 50 frames of right arrow leave him at point.x - 1.5, where
        // he stood.
        Run(1, KeyCode.Tab);
        var wizard = Get<PlayerMainController>("Wizard");
        Assert.True(wizard.IsFrozen());
        Assert.Equal(60, Get<ParticleSystem>("castAnim").emissionRate);
        Vector3 point = At("Wizard") + new Vector3(1.5f, 0.5f);
        Near(0, (At("SummonEffect(Clone)") - point).magnitude);
        Run(50, KeyCode.RightArrow);
        Near(point.x - 1.5f, At("Wizard").x);
        Assert.True(At("Main Camera").z > -10);

        // 105 frames after the cast, the genie appears at the effect's x and takes the camera. Q,
        // W, E give a jump of 10, a move of 6, a grey light and charges [1,1].
        Run(55);
        var genie = Get<PlayerSummonController>("Genie");
        Assert.True(genie.gameObject.activeSelf);
        Near(point.x, genie.transform.position.x);
        Assert.Same(genie, CameraController.player);
        Assert.Equal(10, genie.jumpSpeed);
        Assert.Equal(6, genie.moveSpeed);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), genie.GetComponent<Light>().color);
        Assert.Equal(new[] { 1, 1 }, genie.spCommandCharges);
        Run(50);
        Assert.True(At("Main Camera").z < -14);
        Run(300);
        Assert.Empty(All("SummonEffect(Clone)"));
    }

    [Fact]
    public void TheGenieMovesJumpsDashesAndIsDismissedWithTab()
    {
        Summon(KeyCode.Q, KeyCode.W, KeyCode.E);
        var genie = Get<PlayerSummonController>("Genie");
        float x = genie.transform.position.x;
        // 25 frames move the genie 3 units. Its jumps give 10, then 8, then 7 in the air.
        Run(25, KeyCode.RightArrow);
        Near(x + 3, genie.transform.position.x);
        Assert.Equal(90, genie.GetComponent<GenieAnimScript>().model.localEulerAngles.z, 0.01f);

        Run(60);
        Run(1, KeyCode.Space);
        Run(1);
        Assert.Equal(10, genie.rigidBody.velocity.y);
        Run(10);
        Run(1, KeyCode.Space);
        Run(1);
        Assert.Equal(8, genie.rigidBody.velocity.y);
        Run(1, KeyCode.Space);
        Run(1);
        Assert.Equal(7, genie.rigidBody.velocity.y);

        Run(100);
        Run(1, KeyCode.Space);
        Run(5);
        // A dash sets velocity to (8, 0). A second D before landing leaves the genie falling.
        Run(1, KeyCode.D);
        Run(1);
        Assert.Equal(new Vector2(8, 0), genie.rigidBody.velocity);
        Run(13);
        Assert.True(genie.rigidBody.velocity.y < 0);
        Run(1, KeyCode.D);
        Run(1);
        Assert.True(genie.rigidBody.velocity.y < 0);

        Run(100);
        // Tab dismisses the genie: a death effect at its spot, the object deactivated, the wizard
        // unfrozen with the camera, and every icon reset to Rune0. 45 frames later there are 24
        // Pew clones.
        Run(1, KeyCode.Tab);
        Near(0, (At("GenieDeath(Clone)") - genie.transform.position).magnitude);
        Assert.False(genie.gameObject.activeSelf);
        Assert.False(Get<PlayerMainController>("Wizard").IsFrozen());
        Assert.Same(Get<PlayerMainController>("Wizard"), CameraController.player);
        Assert.All(All("RuneIcon(Clone)"), i => Assert.Equal("Rune0", i.GetComponent<Image>().sprite.name));
        Run(45);
        Assert.Equal(24, All("Pew(Clone)").Length);
        Run(200);
        Assert.Empty(All("GenieDeath(Clone)"));
        Run(1, KeyCode.W);
        Assert.Equal(2, Runes()[0]);
    }

    [Fact]
    public void ChargesCountEveryPatternAndTheTintFollowsTheCounts()
    {
        // Q, W, Q give a jump of 12, a move of 4, a light of (0, 0.5, 0.25) and charges [1,0].
        // With four slots, Q, W, Q, W give [2,0].
        Summon(KeyCode.Q, KeyCode.W, KeyCode.Q);
        var genie = Get<PlayerSummonController>("Genie");
        Assert.Equal(12, genie.jumpSpeed);
        Assert.Equal(4, genie.moveSpeed);
        Assert.Equal(new Color(0, 0.5f, 0.25f), genie.GetComponent<Light>().color);
        Assert.Equal(new[] { 1, 0 }, genie.spCommandCharges);

        Level.Build();
        // It is set after the build but before any frame runs.
        Get<SpellController>("Wizard").runeAmt = 4;
        Run(1);
        foreach (KeyCode rune in new[] { KeyCode.Q, KeyCode.W, KeyCode.Q, KeyCode.W, KeyCode.Tab })
            Run(1, rune);
        Run(105);
        Assert.Equal(new[] { 2, 0 }, Get<PlayerSummonController>("Genie").spCommandCharges);
    }

    [Fact]
    public void NoCastWithAnEmptySlotOrOffTheGround()
    {
        // With the third slot empty, Tab casts nothing. After E fills it, a Tab five frames into a
        // jump still casts nothing.
        Type(KeyCode.Q, KeyCode.W, KeyCode.Tab);
        Assert.False(Get<PlayerMainController>("Wizard").IsFrozen());
        Assert.Empty(All("SummonEffect(Clone)"));

        Run(1, KeyCode.E);
        Run(1, KeyCode.Space);
        Run(5);
        Run(1, KeyCode.Tab);
        Assert.False(Get<PlayerMainController>("Wizard").IsFrozen());
        Assert.Empty(All("SummonEffect(Clone)"));
    }
}
