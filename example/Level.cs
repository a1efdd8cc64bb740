// The host's part: builds what a Unity scene would hold, every part wired as the editor would.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// Layer numbers; each equals the position of its name in the DeclareLayers call in Scene:
    /// Default 0, Ground 1, Environment 2.
    /// </summary>
    public const int Ground = 1, Environment = 2;

    /// <summary>
    /// Positions are local to the parent, or to the scene root when parent is null, and z is always
    /// 0. SetParent with false keeps local values, so x and y are never converted from world space.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A box collider of that size.</summary>
    static GameObject Box(string name, float x, float y, float width, float height, bool trigger = false)
    {
        GameObject go = Make(name, x, y);
        // The size goes into the scale, so a box's children are scaled with it. A child at local y
        // 0.5 under the 2-by-0.5 Platform would sit 0.25 above its centre.
        go.transform.localScale = new Vector3(width, height, 1);
        go.AddComponent<Collider2D>().isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// rate is particles a second; the system stands at its parent's origin.
    /// </summary>
    static ParticleSystem Particles(string name, float rate, Transform parent = null)
    {
        var system = Make(name, 0, 0, parent).AddComponent<ParticleSystem>();
        system.emissionRate = rate;
        return system;
    }

    /// <summary>
    /// Hands Host the component's object and gives back the component itself, so a field can be set
    /// in the same expression.
    /// </summary>
    static T Prefab<T>(T component) where T : Component
    {
        Host.Prefab(component.gameObject);
        return component;
    }

    /// <summary>
    /// The scene is emptied first, so Build and BuildModels can each be called again. The layer
    /// names must keep this order for the constants above.
    /// </summary>
    static void Scene()
    {
        Host.Clear();
        Host.DeclareLayers("Default", "Ground", "Environment");
    }

    /// <summary>
    /// All parts hang from one model transform, from robe end at -0.4 up to hat at 0.45, so turning
    /// the model turns them all.
    /// </summary>
    static void WizardModel(WizzardAnimScript anim, Transform parent)
    {
        anim.model = Make("model", 0, 0, parent).transform;
        anim.robeend = Make("robeend", 0, -0.4f, anim.model).transform;
        anim.body = Make("body", 0, -0.1f, anim.model).transform;
        anim.head = Make("head", 0, 0.2f, anim.model).transform;
        anim.hat = Make("hat", 0, 0.45f, anim.model).transform;
    }

    /// <summary>
    /// Each arm is a one-element array; the tail has two segments, the second 0.15 below the first.
    /// </summary>
    static void GenieModel(GenieAnimScript anim, Transform parent)
    {
        anim.model = Make("model", 0, 0, parent).transform;
        anim.leftArm = new[] { Make("leftArm", -0.4f, 0.1f, anim.model).transform };
        anim.rightArm = new[] { Make("rightArm", 0.4f, 0.1f, anim.model).transform };
        anim.tail = new[] { Make("tail1", 0, -0.3f, anim.model).transform, Make("tail2", 0, -0.45f, anim.model).transform };
    }

    /// <summary>The level, left to right; the README lists where each part stands.</summary>
    public static void Build()
    {
        Scene();
        GameObject camera = Make("Main Camera", 0, 0);
        // y 1.5 is the wizard's 0.5 plus the 1 the camera is expected to keep above it. z -10 puts
        // the camera in front of the scene at z 0.
        camera.transform.localPosition = new Vector3(0, 1.5f, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraController>();
        follow.speed = 10;
        follow.speedupMult = 4;

        // Floor spans x -5 to 20 and FarFloor spans 23 to 45, both with their top at y 0. The gap
        // from 20 to 23 is where the wizard falls.
        Box("Floor", 7.5f, -0.5f, 25, 1).layer = Ground;
        Box("FarFloor", 34, -0.5f, 22, 1).layer = Ground;
        Box("FallZone", 0, -6, 3, 1).AddComponent<DestroyByFall>().follow = true;

        GameObject wizard = Make("Wizard", 0, 0.5f);
        wizard.tag = "Player";
        wizard.AddComponent<Collider2D>();
        var main = wizard.AddComponent<PlayerMainController>();
        var spell = wizard.AddComponent<SpellController>();
        WizardModel(wizard.AddComponent<WizzardAnimScript>(), wizard.transform);
        main.rigidBody = wizard.AddComponent<Rigidbody2D>();
        main.moveSpeed = 5;
        main.jumpSpeed = 10;
        main.gravity = 0.5f;
        // At world y -0.1 this sits just below the floor's top at 0 while the wizard stands at
        // 0.5.
        main.groundCheck = Make("groundCheck", 0, -0.6f, wizard.transform).transform;
        // At rate 0 this system emits nothing until its rate is raised.
        main.castAnim = Particles("castAnim", 0, wizard.transform).gameObject;
        main.summonPos = new Vector2(1.5f, 0.5f);

        GameObject genie = Make("Genie", -3, 0.5f);
        genie.tag = "Player";
        genie.AddComponent<Collider2D>();
        genie.AddComponent<Light>();
        var summon = genie.AddComponent<PlayerSummonController>();
        GenieModel(genie.AddComponent<GenieAnimScript>(), genie.transform);
        summon.rigidBody = genie.AddComponent<Rigidbody2D>();
        summon.gravity = 0.5f;
        summon.groundCheck = Make("groundCheck", 0, -0.6f, genie.transform).transform;
        // The two controllers point at each other; the other link is set once the genie is built.
        summon.player = main;
        summon.baseJump = 8;
        summon.incJump = 2;
        summon.baseMove = 4;
        summon.incMove = 2;
        summon.extraJumpMult = 0.8f;
        summon.dashDuration = 0.25f;
        summon.dashSpeed = 8;
        main.summon = summon;

        // Naming RectTransform among the types gives the HUD a RectTransform.
        var hud = Make("HUD", 0, 0, null, typeof(RectTransform)).AddComponent<SymbolManager>();
        hud.spellController = spell;
        GameObject icon = Make("RuneIcon", 0, 0, null, typeof(RectTransform));
        var image = icon.AddComponent<Image>();
        image.sprite = Resources.Load<Sprite>("Sprite/Rune0");
        icon.AddComponent<RuneSprite>().img = image;
        // The icon is the template the HUD copies for each rune slot. Resources.Load gives null
        // when the sprite is not found.
        hud.rune = Host.Prefab(icon);

        spell.runeAmt = 3;
        spell.playerMover = main;
        spell.summonMover = summon;
        spell.symbolManager = hud;
        spell.genieMaterial = new Material();
        spell.upgradeDuration = 2;
        spell.summonDuration = 2;

        GameObject checkpoint = Box("Checkpoint", 4, 0.5f, 1, 1, true);
        checkpoint.tag = "CheckPoint";
        checkpoint.AddComponent<CheckPointController>();
        var spin = checkpoint.AddComponent<RandomRotator>();
        // The spinner starts off, so the checkpoint only turns once something enables it.
        spin.enabled = false;
        spin.speed = 90;
        spin.y = 1;

        GameObject powerup = Box("Powerup", 8, 0.5f, 1, 1, true);
        powerup.tag = "Powerup";
        powerup.AddComponent<PowerupController>();

        GameObject lever = Box("Lever", 12, 0.5f, 1, 1, true);
        var pull = lever.AddComponent<LeverController>();
        pull.lever = Make("handle", 0, 0.5f, lever.transform);
        GameObject platform = Box("Platform", 13, 4, 2, 0.5f);
        platform.layer = Ground;
        pull.affectedObjs = new[] { platform };
        // Offsets pair with affectedObjs by index: the platform slides from x 13 to 16.
        pull.offset = new[] { new Vector3(3, 0, 0) };
        pull.duration = 1;

        GameObject spiky = Box("SpikyZone", 30, 0.5f, 1, 1);
        var spikes = spiky.AddComponent<SpikyZone>();
        spikes.sampleSpike = Make("Spike", 0, 0, spiky.transform);
        spikes.spikeSpacing = 0.25f;
        spiky.AddComponent<DestroyByFall>();

        GameObject sign = Make("TutorialSign", 38, 2);
        var tutorial = sign.AddComponent<TutorialImageController>();
        tutorial.img = sign.AddComponent<Image>();
        tutorial.minDistance = 2;
        tutorial.maxDistance = 6;

        // The effects, all prefabs.
        GameObject runeEffect = Make("RuneEffect", 0, 0);
        Particles("Glow", 30, runeEffect.transform);
        Particles("Sparks", 60, runeEffect.transform);
        spell.runeEffect = Prefab(runeEffect.AddComponent<WizzardRuneParticles>());

        var summoning = Make("SummonEffect", 0, 0).AddComponent<SummoningParticleController>();
        // baseParticles is a child of the effect rather than a prefab of its own; the other three
        // are separate prefabs.
        summoning.baseParticles = Particles("baseParticles", 40, summoning.transform);
        summoning.subParticlePrefab = Prefab(Particles("SubParticles", 40));
        summoning.ringParticlePrefab = Prefab(Particles("RingParticles", 80));
        summoning.burstParticlePrefab = Prefab(Particles("BurstParticles", 200));
        spell.summonEffect = Prefab(summoning);

        ParticleSystem wizardDeath = Particles("WizardDeath", 100);
        wizardDeath.gameObject.AddComponent<WizzardDeathParticles>();
        main.deathAnim = Prefab(wizardDeath).gameObject;

        var genieDeath = Make("GenieDeath", 0, 0).AddComponent<GenieDeathParticleController>();
        ParticleSystem pew = Particles("Pew", 40);
        pew.gameObject.AddComponent<GenieDeathParticleBurst>().gravityMult = 2;
        genieDeath.rockmanPrefab = Prefab(pew);
        genieDeath.pewSpeed = 4;
        genieDeath.delay = 0.3f;
        summon.deathAnimation = Prefab(genieDeath).gameObject;

        var levelUp = Make("LevelUp", 0, 0).AddComponent<LevelUpParticles>();
        levelUp.subParticlePrefab = Prefab(Particles("LevelUpSparks", 40));
        levelUp.burstParticlePrefab = Prefab(Particles("LevelUpBurst", 100));
        levelUp.runeColors = new[] { Color.green, Color.blue, Color.red };
        main.upgradeAnim = Prefab(levelUp).gameObject;
    }

    /// <summary>The two older scripts on Rigidbody models, side by side on one floor.</summary>
    public static void BuildModels()
    {
        Scene();
        // Here the floor is on Environment, not Ground.
        Box("Floor", 0, -0.5f, 20, 1).layer = Environment;
        GameObject wizard = Make("WizardModel", -2, 0.5f);
        wizard.AddComponent<Rigidbody>();
        wizard.AddComponent<Collider2D>();
        wizard.AddComponent<WizzardControlScript>();
        WizardModel(wizard.AddComponent<WizzardAnimScript>(), wizard.transform);
        GameObject genie = Make("GenieModel", 2, 0.5f);
        genie.AddComponent<Rigidbody>();
        genie.AddComponent<Collider2D>();
        genie.AddComponent<GenieControlScript>();
        GenieModel(genie.AddComponent<GenieAnimScript>(), genie.transform);
    }
}
