/*
 * Tests that drive the built level through Play's helpers: each test rebuilds the global scene,
 * runs frames while holding keys, then checks transforms, components and spawned clones found by
 * object name. Most tests call Start, which builds the level and lets one frame pass before any
 * key is held. Get and At call Single, so they throw when a name matches no object or several.
 * Near compares within 0.01.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class LevelTests
{
    static Transform Wizard => Get<Transform>("Wizard");

    static void Start()
    {
        Level.Build();
        Run(1);
    }

    [Fact]
    public void TheWizardWalksBothWaysAndJumpsOnlyFromTheGround()
    {
        Start();
        Transform model = Get<WizzardAnimScript>("Wizard").model;
        // 25 frames of right arrow move the wizard 2.5 units, which is 0.1 a frame. A model z
        // angle of 90 means facing right and 270 means facing left.
        Run(25, KeyCode.RightArrow);
        Near(2.5f, Wizard.position.x);
        Near(90, model.localEulerAngles.z);
        // He settles first, and x is read only afterwards, so the walk left is measured from
        // wherever he stopped.
        Run(50);
        float x = Wizard.position.x;
        Run(25, KeyCode.LeftArrow);
        Near(x - 2.5f, Wizard.position.x);
        Near(270, model.localEulerAngles.z);

        Run(50);
        // The first Space, pressed from the ground, lifts him above 1.5 within ten frames. The
        // second press comes in mid-air; if it added a jump, the peak would leave the 2.3–2.5
        // range. After 50 more frames he is back at y 0.5.
        Run(1, KeyCode.Space);
        Run(10);
        Assert.True(Wizard.position.y > 1.5f);
        Run(1, KeyCode.Space);
        float top = 0;
        for (int i = 0; i < 60; i++, Run(1))
            top = Math.Max(top, Wizard.position.y);
        Assert.InRange(top, 2.3f, 2.5f);
        Run(50);
        Near(0.5f, Wizard.position.y);
    }

    [Fact]
    public void FallingOrTouchingSpikesKillsTheWizardAndTheGenie()
    {
        Start();
        // Q fills slot 0 before the walk, so the later check that slot 0 reads 0 shows that dying
        // clears the runes.
        Run(1, KeyCode.Q);
        // 215 frames of walking carry him past the edge. The death effect falls below -4 between x
        // 20 and 25, and the wizard reappears at (4, 0.5) with zero velocity.
        Run(215, KeyCode.RightArrow);
        Run(60);
        Vector3 fell = At("WizardDeath(Clone)");
        Assert.InRange(fell.x, 20, 25);
        Assert.True(fell.y < -4);
        Near(4, Wizard.position.x);
        Near(0.5f, Wizard.position.y);
        Assert.Equal(Vector2.zero, Get<Rigidbody2D>("Wizard").velocity);
        Assert.Equal(0, Get<SpellController>("Wizard").GetRuneNo(0));
        Assert.Empty(All("GenieDeath(Clone)"));

        // He is placed just short of the spikes. One frame of walking kills him, and the first
        // death effect still exists alongside the new one, giving two.
        Wizard.position = new Vector3(28.95f, 0.5f);
        Run(1, KeyCode.RightArrow);
        Assert.Equal(2, All("WizardDeath(Clone)").Length);
        Near(4, Wizard.position.x);

        // Summon rebuilds the level, so the genie starts fresh. After the genie falls, its object
        // is deactivated, not destroyed, and the camera returns to the wizard.
        Summon(KeyCode.Q, KeyCode.W, KeyCode.E);
        Run(170, KeyCode.RightArrow);
        Run(60);
        Assert.False(Get<PlayerSummonController>("Genie").gameObject.activeSelf);
        Assert.True(At("GenieDeath(Clone)").y < -4);
        Assert.Same(Get<PlayerMainController>("Wizard"), CameraController.player);
    }

    [Fact]
    public void ACheckpointIsUsedOnce()
    {
        // The checkpoint reports "Triggered" on the console. The finally block restores the
        // console so later tests write to the real one.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Start();
            Run(70, KeyCode.RightArrow);
            Transform checkpoint = Get<Transform>("Checkpoint");
            Assert.Single(log.ToString().Split('\n'), l => l == "Triggered");
            // A scale of 0.4 and a y angle that changes from frame to frame show that the
            // checkpoint is active. Walking back left past x 3 must not log a second line.
            Assert.Equal(new Vector3(0.4f, 0.4f, 0.4f), checkpoint.localScale);
            float turned = checkpoint.localEulerAngles.y;
            Run(1);
            Assert.NotEqual(turned, checkpoint.localEulerAngles.y);
            Run(90, KeyCode.LeftArrow);
            Assert.True(Wizard.position.x < 3);
            Assert.Single(log.ToString().Split('\n'), l => l == "Triggered");
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void APowerupAddsASlotAfterTheLevelUpEffect()
    {
        Start();
        // The loop walks right until the object named Powerup is gone. 105 frames later a fourth
        // slot shows: icons sit 50 apart around zero, and the new slot is empty (Rune0).
        while (All("Powerup").Length > 0)
            Run(1, KeyCode.RightArrow);
        Assert.Same(Wizard, All("LevelUp(Clone)").Single().transform.parent);
        Run(105);
        Image[] icons = All("RuneIcon(Clone)").Select(o => o.GetComponent<Image>()).ToArray();
        Assert.Equal(new[] { -75f, -25, 25, 75 }, icons.Select(i => i.rectTransform.anchoredPosition.x));
        Assert.Equal("Rune0", icons[3].sprite.name);
        // Q, W, E, Q fill the four slots, so slot 3 holds 1, the number for Q.
        foreach (KeyCode rune in new[] { KeyCode.Q, KeyCode.W, KeyCode.E, KeyCode.Q })
            Run(1, rune);
        Assert.Equal(1, Get<SpellController>("Wizard").GetRuneNo(3));
        Run(400);
        Assert.Empty(All("LevelUp(Clone)"));
    }

    [Fact]
    public void PowerupUseRemovesOnlyItsComponent()
    {
        Start();
        // Get would throw if the Powerup object were gone, so a null here means the object stays
        // and only its controller is removed.
        Get<PowerupController>("Powerup").Use();
        Run(1);
        Assert.Null(Get<PowerupController>("Powerup"));
    }

    [Fact]
    public void ALeverTouchedSlidesItsPlatformAndBackEvenMidWay()
    {
        Start();
        Transform platform = Get<Transform>("Platform"), handle = Get<Transform>("handle");
        // A press before the wizard reaches the lever leaves the platform at 13. Once he has
        // walked over, LeftShift slides it to 16 and the handle to 12.5; RightShift brings it back
        // in 50 frames.
        Run(1, KeyCode.LeftShift);
        Run(60);
        Near(13, platform.position.x);

        Run(110, KeyCode.RightArrow);
        Run(60);
        Run(1, KeyCode.LeftShift);
        Run(50);
        Near(16, platform.position.x);
        Near(12.5f, handle.position.x);
        Run(1, KeyCode.RightShift);
        Run(50);
        Near(13, platform.position.x);

        // Reversing after 25 frames must start from where the platform is, within 0.1, and 30
        // frames are enough to return to 13.
        Run(1, KeyCode.LeftShift);
        Run(25);
        float halfway = platform.position.x;
        Run(1, KeyCode.RightShift);
        Assert.InRange(platform.position.x, halfway - 0.1f, halfway + 0.1f);
        Run(30);
        Near(13, platform.position.x);
    }

    [Fact]
    public void TheCameraFollowsTheWizardAndEasesToItsZoom()
    {
        Start();
        Transform camera = Get<Transform>("Main Camera");
        Run(100, KeyCode.RightArrow);
        Run(50);
        // The camera is centred on the wizard's x and sits one unit above him.
        Near(Wizard.position.x, camera.position.x);
        Near(Wizard.position.y + 1, camera.position.y);
        CameraController.SetZoom(1.5f);
        Run(1);
        Near(-10.625f, camera.position.z);
    }

    [Fact]
    public void TheCameraSnapsStepsOrCatchesUpByDistance()
    {
        Start();
        Transform camera = Get<Transform>("Main Camera");
        // Each pair is the distance jumped and the distance the camera follows in one frame: 0.1 →
        // 0.1, 0.5 → 0.2, 10 → 2.5. Run(100) lets the camera settle before the next case.
        foreach ((float moved, float followed) in new[] { (0.1f, 0.1f), (0.5f, 0.2f), (10, 2.5f) })
        {
            float x = camera.position.x;
            Wizard.position = new Vector3(x + moved, 0.5f);
            Run(1);
            Near(x + followed, camera.position.x);
            Run(100);
        }
    }

    [Fact]
    public void TheTutorialSignFadesInNearTheFocusedCharacter()
    {
        Start();
        Image sign = Get<Image>("TutorialSign");
        Wizard.position = new Vector3(32, 0.5f);
        Run(1);
        Assert.Equal(0, sign.color.a);
        // The x offset is chosen so that, together with an offset of 1.5 on another axis, the
        // straight-line distance is exactly 4. At x 32 the alpha is 0.
        Wizard.position = new Vector3(38 - (float)Math.Sqrt(16 - 1.5 * 1.5), 0.5f);
        Run(1);
        Near(0.25f, sign.color.a);
    }

    [Fact]
    public void TheSpikyZoneFillsItsWidthWithSpikes()
    {
        // A spacing of 0.25 and a spacing of 0 must both give these six spikes in this order.
        // Positions are taken relative to the zone in x and z and rounded to two places.
        foreach (float spacing in new[] { 0.25f, 0 })
        {
            Level.Build();
            Get<SpikyZone>("SpikyZone").spikeSpacing = spacing;
            Run(1);
            Vector3 zone = At("SpikyZone");
            var spikes = All("Spike(Clone)").Select(s => s.transform.position - zone).Select(p => (Math.Round(p.x, 2), Math.Round(p.z, 2)));
            Assert.Equal(new[] { (0.25, 0.25), (-0.25, 0.25), (0.25, -0.25), (-0.25, -0.25), (0.5, 0), (-0.5, 0) }, spikes);
        }
    }

    [Fact]
    public void ModelsMoveAndJumpOnlyFromTheFloor()
    {
        // In the model scene, five frames let the bodies settle. Each model is then compared with
        // its own starting x through the index test.
        Level.BuildModels();
        Run(5);
        Rigidbody[] bodies = { Get<Rigidbody>("WizardModel"), Get<Rigidbody>("GenieModel") };
        float[] xs = bodies.Select(b => b.transform.position.x).ToArray();
        Run(15, KeyCode.RightArrow);
        Assert.All(bodies, b => Assert.True(b.transform.position.x > xs[b == bodies[0] ? 0 : 1] + 0.5f));
        Near(90, Get<WizzardAnimScript>("WizardModel").model.localEulerAngles.z);
        Near(90, Get<GenieAnimScript>("GenieModel").model.localEulerAngles.z);

        // Two frames after Space, both models rise faster than 9 and the wizard's robe end lags
        // below -0.1 in z. A second Space in the air must leave the speed lower, so there is no
        // second jump.
        Run(1, KeyCode.Space);
        Run(2);
        Assert.All(bodies, b => Assert.True(b.velocity.y > 9));
        Assert.True(Get<WizzardAnimScript>("WizardModel").robeend.localPosition.z < -0.1f);
        float rising = bodies[0].velocity.y;
        Run(1, KeyCode.Space);
        Assert.All(bodies, b => Assert.True(b.velocity.y < rising));
    }
}
