// The host's game scene and its prefabs, built as Unity's scene and prefab files would load them,
// and the project's layers with their collision matrix.
using System;
using fuckyoumoments;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>Stands in for the particle effects' autodestruct: the effect object goes after its time.</summary>
public class AutoDestruct : MonoBehaviour
{
    /// <summary>
    /// Seconds from Start until the object is destroyed. Effect prefabs keep the default of 1.
    /// </summary>
    public float time = 1;
    void Start() { Destroy(gameObject, time); }
}

public static partial class Scenes
{
    /// <summary>Unity's built-in layers, then the project's from 8 on.</summary>
    static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
        "Player", "Enemies", "PlayerBullet", "Pickup", "Boss", "Turret", "EnemyBullet", "Reviver" };

    /// <summary>The layer pairs that touch; every other pair is ignored.</summary>
    static readonly string[,] touching = { { "Player", "Enemies" }, { "Player", "Pickup" }, { "Player", "EnemyBullet" },
        { "PlayerBullet", "Enemies" }, { "PlayerBullet", "Boss" }, { "PlayerBullet", "Turret" } };

    /// <summary>
    /// Entries are named at their array index, and null slots keep no name. Every pair of the 32
    /// layers is then set to ignore, and only the listed pairs are turned back on, so this order is
    /// required. For example, EnemyBullet appears only with Player, so enemy bullets pass through
    /// Enemies and Boss.
    /// </summary>
    public static void Layers()
    {
        for (int i = 0; i < layers.Length; i++) if (layers[i] != null) LayerMask.SetLayerName(i, layers[i]);
        for (int a = 0; a < 32; a++) for (int b = 0; b < 32; b++) Physics2D.IgnoreLayerCollision(a, b, true);
        for (int i = 0; i < touching.GetLength(0); i++)
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(touching[i, 0]), LayerMask.NameToLayer(touching[i, 1]), false);
    }

    /// <summary>An object with a blank sprite and these components, on a layer when one is given.</summary>
    static GameObject Art(string name, Transform parent, string layer, params Type[] components)
    {
        // With reuses a SpriteRenderer if one was passed in components, and otherwise adds one.
        // The sprite is named after the object, and a null layer leaves the object on Default.
        GameObject go = Build.Obj(name, parent, components);
        go.With<SpriteRenderer>(r => r.sprite = Build.Sprite(name));
        return layer == null ? go : go.Layer(layer);
    }

    /// <summary>A sprite with a trigger collider of this radius.</summary>
    static GameObject Solid(string name, string layer, float radius, params Type[] components)
    {
        // The radius is in the collider's local units, e.g. 0.1 for bullets and 0.5 for asteroids.
        GameObject go = Art(name, null, layer, components);
        go.With<CircleCollider2D>(c => c.radius = radius);
        return go;
    }

    /// <summary>
    /// With fetches the Health already listed in the object's components instead of adding a second
    /// one, then sets its max.
    /// </summary>
    static GameObject WithHealth(this GameObject go, float max) { go.With<Health>(h => h.max = max); return go; }
    static GameObject Sound(this GameObject go, string clip) { go.With<AudioSource>(a => a.clip = Build.Clip(clip)); return go; }

    /// <summary>
    /// An effect prefab is a sprite with particle components and AutoDestruct at its default time,
    /// so each copy removes itself one second after it starts.
    /// </summary>
    static GameObject Effect(string name)
    {
        return Build.Prefab(Art(name, null, null, typeof(ParticleEmitter), typeof(ParticleAnimator), typeof(AutoDestruct)));
    }

    /// <summary>
    /// Bullets built here sit on EnemyBullet, which the collision matrix lets touch only Player.
    /// </summary>
    static GameObject BulletPrefab(string name, float speed)
    {
        GameObject bullet = Solid(name, "EnemyBullet", 0.1f, typeof(Rigidbody2D), typeof(Bullet));
        bullet.With<Bullet>(b => b.speed = speed);
        return Build.Prefab(bullet);
    }

    /// <summary>A gun of the Gun kind (fireRate, beams) with its sound.</summary>
    static GameObject GunPrefab(string name, string layer, GameObject bullet, float fireRate, int beams = 1)
    {
        // beamAngle is fixed at 12 for every gun built here, while fireRate and beams vary, e.g.
        // BossSpread has 0.6 and 3 against BossGun's 0.4 and 1.
        GameObject gun = Art(name, null, layer, typeof(Gun), typeof(AudioSource), typeof(GunSoundController)).Sound("shot");
        gun.With<Gun>(g => { g.type = WeaponType.GUN; g.bulletPrefab = bullet; g.fireRate = fireRate; g.beamCount = beams; g.beamAngle = 12; });
        return Build.Prefab(gun);
    }

    static GameObject LaserPrefab(GameObject bullet)
    {
        // The laser sits on the Boss layer. Its LaserBullet is built with speed 12, against 4 for
        // BossBullet.
        GameObject laser = Art("BossLaser", null, "Boss", typeof(LaserGun), typeof(AudioSource), typeof(GunSoundController)).Sound("laser");
        laser.With<LaserGun>(g => { g.type = WeaponType.LASER; g.bulletPrefab = bullet; });
        return Build.Prefab(laser);
    }

    static Transform ShapePrefab(string name)
    {
        // Each shape is a Boss-layer sprite with health 3 and radius 0.15. Its Body and Glow
        // children's renderers are handed to MiPartColorSetter.
        GameObject shape = Solid(name, "Boss", 0.15f, typeof(Health), typeof(MiPartColorSetter), typeof(Shape)).WithHealth(3);
        SpriteRenderer body = Art("Body", shape.transform, null).GetComponent<SpriteRenderer>();
        SpriteRenderer glow = Art("Glow", shape.transform, null).GetComponent<SpriteRenderer>();
        shape.With<MiPartColorSetter>(m => { m.body = body; m.glow = glow; });
        return Build.Prefab(shape.transform);
    }

    static GameObject OrbitPrefab()
    {
        // The Orbit root has no renderer of its own; only its child OrbitSprite is drawn, under
        // the root's Rotate.
        GameObject orbit = Build.Obj("Orbit", typeof(Rotate), typeof(Orbit));
        Art("OrbitSprite", orbit.transform, null);
        return Build.Prefab(orbit);
    }

    static GameObject MobPrefab()
    {
        // A mob has health 2, a 0.3 collider on Enemies, a maximum velocity of 2 and a death
        // sound.
        GameObject mob = Solid("Mob", "Enemies", 0.3f, typeof(AudioSource), typeof(Motion), typeof(Health), typeof(HealthHittable), typeof(Mob))
            .WithHealth(2).Sound("mobDeath");
        mob.With<Motion>(m => m.maxVelocity = 2);
        return Build.Prefab(mob);
    }

    static GameObject AsteroidPrefab()
    {
        // An asteroid has health 3 and a 0.5 collider on Enemies.
        GameObject asteroid = Solid("Asteroid", "Enemies", 0.5f, typeof(AudioSource), typeof(SimpleMove), typeof(Rotate), typeof(Health),
            typeof(HealthHittable), typeof(HurtPlayerOnCollision), typeof(ExplodeOnDeath), typeof(DestroyWhenOutOfScreen)).WithHealth(3).Sound("rock");
        return Build.Prefab(asteroid);
    }

    static GameObject PickupPrefab<T>(string name, float duration, Action<T> init = null) where T : Pickup
    {
        GameObject pickup = Solid(name, "Pickup", 0.4f, typeof(T));
        // Any positive duration makes the effect temporary, e.g. 10 for PickupSpeed, while 0 keeps
        // PickupColor and PickupShield permanent. init runs last, so it can override these fields.
        pickup.With<T>(p => { p.effectIsTemporary = duration > 0; p.effectDuration = duration; if (init != null) init(p); });
        return Build.Prefab(pickup);
    }

    static GameObject[] Pickups(GameObject bullet)
    {
        // The weapon pickup's gun fires the player bullet, whose coloured templates WeaponProvider keeps by its name.
        GameObject spread = GunPrefab("SpreadGun", "Pickup", bullet, 0.15f, 3);
        return new[]
        {
            PickupPrefab<PickupColor>("PickupColor", 0),
            PickupPrefab<PickupShield>("PickupShield", 0, p => p.shieldValue = 3),
            PickupPrefab<PickupSpeed>("PickupSpeed", 10),
            PickupPrefab<PickupSlowTime>("PickupSlowTime", 5),
            PickupPrefab<PickupWeapon>("PickupWeapon", 10, p => p.weaponPrefab = spread),
            PickupPrefab<PickupMystery>("PickupMystery", 10, p => p.clip = Build.Clip("mysteryMusic")),
        };
    }

    /// <summary>A UI object with n children holding this component (icons, lives).</summary>
    static GameObject Icons(string name, Transform parent, int n, Type icon)
    {
        // Children are named after the parent plus their index, e.g. Lives0 to Lives2.
        GameObject go = Build.Obj(name, parent, typeof(RectTransform));
        for (int i = 0; i < n; i++) Build.Obj(name + i, go.transform, typeof(RectTransform), icon);
        return go;
    }

    static void BossObject()
    {
        // Only the Mi child carries the collider, and the shape prefabs are handed to ExoShapes on
        // Mi rather than to the root.
        GameObject boss = Build.Obj("boss", typeof(Rotate), typeof(Levitate), typeof(MoveToPosition), typeof(Boss)).Layer("Boss");
        GameObject mi = Art("Mi", boss.transform, "Boss", typeof(CircleCollider2D), typeof(ExoShapes));
        // The body sprite is one unit across; the collider stays inside the rim where the shapes sit.
        mi.With<CircleCollider2D>(c => c.radius = 0.4f);
        mi.With<ExoShapes>(e => { e.circle = ShapePrefab("Circle"); e.triangle = ShapePrefab("Triangle"); e.square = ShapePrefab("Square"); });
        // BossGun and BossSpread each get a BossBullet prefab of their own, with the same name and
        // speed 4.
        GameObject bossGun = GunPrefab("BossGun", "Boss", BulletPrefab("BossBullet", 4), 0.4f);
        GameObject spread = GunPrefab("BossSpread", "Boss", BulletPrefab("BossBullet", 4), 0.6f, 3);
        GameObject laser = LaserPrefab(BulletPrefab("LaserBullet", 12));
        // The turret has health 10 on the Turret layer, which only player bullets touch.
        GameObject turret = Build.Prefab(Solid("Turret", "Turret", 0.4f, typeof(Rotate), typeof(Health), typeof(Turret)).WithHealth(10));
        // weaponPrefabs are listed in the order gun, spread, laser.
        boss.With<Boss>(b => { b.weaponPrefabs = new System.Collections.Generic.List<GameObject> { bossGun, spread, laser }; b.turretPrefab = turret; b.orbitPrefab = OrbitPrefab(); });
    }

    static void Moments(GameObject mob)
    {
        GameObject manager = Build.Obj("PeriodicFuckyouMomentManager", typeof(AudioDistortionFilter), typeof(AudioHighPassFilter), typeof(AudioLowPassFilter), typeof(PeriodicFuckyouMomentManager));
        // The audio filters are built-in Behaviours and not MonoBehaviours, so they start disabled
        // while the manager's own script stays enabled.
        foreach (Behaviour filter in manager.GetComponents<Behaviour>()) if (filter is not MonoBehaviour) filter.enabled = false;
        GameObject asteroid = AsteroidPrefab();
        // Each child carries one moment component, and AsteroidRain gets the single asteroid
        // prefab in its list.
        Build.Obj("AsteroidRain", manager.transform, typeof(AsteroidRain)).With<AsteroidRain>(a => a.asteroidPrefabs = new System.Collections.Generic.List<GameObject> { asteroid });
        Build.Obj("BlackAndWhite", manager.transform, typeof(BlackAndWhiteFuck));
        Build.Obj("Pixelized", manager.transform, typeof(PixelFuck));
        Build.Obj("RoamingBoss", manager.transform, typeof(RoamingBossFuck));
        Build.Obj("SwarmSpawn", manager.transform, typeof(SwarmSpawn)).With<SwarmSpawn>(s => s.enemyPrefab = mob);
    }

    public static void Game()
    {
        Camera cam = Build.MainCamera(typeof(AudioListener), typeof(MainCamera), typeof(CameraShake), typeof(ShockWave), typeof(Fisheye),
            typeof(VignetteAndChromaticAberration), typeof(Grayscale), typeof(NoiseAndGrain), typeof(PerformanceScript));
        cam.orthographicSize = 5;
        // The camera renders into a texture sized to the screen.
        cam.targetTexture = new RenderTexture { width = Screen.width, height = Screen.height };
        cam.GetComponent<ShockWave>().material = new Material();
        // Grayscale starts disabled.
        cam.GetComponent<Grayscale>().enabled = false;
        // Weapons also places ColorMatcher and WeaponProvider in this scene. Its first bullet
        // prefab is the player bullet that the weapon pickup's gun fires.
        GameObject playerBullet = Weapons().bulletPrefabs[0];
        Build.Obj("PlayerManager", typeof(PlayerManager));
        GameObject reviver = Art("AutoReviver", null, "Reviver", typeof(CircleCollider2D), typeof(AutoReviver));
        // The reviver's collider starts disabled.
        reviver.GetComponent<CircleCollider2D>().enabled = false;
        Art("Ring", reviver.transform, null, typeof(Rotate));
        Art("Ring2", reviver.transform, null, typeof(Rotate));
        Build.Obj("ReviveParticles", reviver.transform, typeof(ParticleEmitter));

        // One mob prefab is shared by EnemySpawner and SwarmSpawn.
        GameObject mob = MobPrefab();
        // The boss before Initializer: Boss's Start registers the lobby's players, Initializer's Start then hooks them up.
        BossObject();
        Build.Obj("Initializer", typeof(Initializer));
        Build.Obj("PickupSpawner", typeof(PickupSpawner)).With<PickupSpawner>(p => p.pickupPrefabs = Pickups(playerBullet));
        Build.Obj("EnemySpawner", typeof(EnemySpawner)).With<EnemySpawner>(e => e.enemy = mob);
        Build.Obj("ParticleManager", typeof(ParticleManager)).With<ParticleManager>(p =>
        {
            p.bulletHitEnemy = Effect("BulletHit"); p.bulletHitEnemySome = Effect("BulletHitSome"); p.playerDestroy = Effect("PlayerDestroy");
            p.exoDestroyed = Effect("ExoDestroyed"); p.cycleEnd = Effect("CycleEnd"); p.enemyKilled = Effect("EnemyKilled");
        });

        GameObject canvas = Build.Obj("Canvas", typeof(RectTransform));
        Build.Obj("Score", canvas.transform, typeof(RectTransform), typeof(Text), typeof(Score));
        GameObject healthbar = Build.Obj("Healthbar", canvas.transform, typeof(RectTransform), typeof(HealthbarScript));
        Image bar = Build.Obj("Bar", healthbar.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        // The health bar's image is 300 by 20 units.
        bar.rectTransform.sizeDelta = new Vector2(300, 20);
        healthbar.With<HealthbarScript>(h => h.healthBar = bar);
        // The three life icons are sprites placed outside the canvas.
        Icons("Lives", null, 3, typeof(SpriteRenderer)).AddComponent<SinglePlayerLives>();
        // HPArray is made a prefab with five Images and is handed to ShowHP instead of staying in
        // the scene.
        GameObject hpArray = Build.Prefab(Icons("HPArray", null, 5, typeof(Image)));
        hpArray.AddComponent<HPArray>();
        Build.Obj("ShowHP", typeof(ShowHP)).With<ShowHP>(s => s.hpArray = hpArray);
        Icons("ReviveProgress", null, 4, typeof(Image)).AddComponent<UI_ReviveProgress>();

        GameObject masterAudio = Build.Obj("MasterAudio", typeof(AudioSource), typeof(MasterAudio));
        masterAudio.With<AudioSource>(a => a.outputAudioMixerGroup = new AudioMixerGroup { audioMixer = new AudioMixer() });
        Build.Obj("GameMusic", typeof(AudioSource), typeof(GameMusic)).With<AudioSource>(a => { a.clip = Build.Clip("gameMusic"); a.loop = true; });
        Build.Obj("SoundEffects", typeof(AudioSource), typeof(SoundEffects)).With<SoundEffects>(s => { s.revive = Build.Clip("revive"); s.heal = Build.Clip("heal"); });
        // The object carries two AudioSources, and both get the explosion clip.
        GameObject explosions = Build.Obj("ExplosionSoundController", typeof(AudioSource), typeof(AudioSource), typeof(ExplosionSoundController));
        foreach (AudioSource a in explosions.GetComponents<AudioSource>()) a.clip = Build.Clip("explosion");
        Moments(mob);

        // After the moments, lives and asteroid rain, whose Starts subscribe to its first cycle's events.
        Build.Obj("CycleMaster", typeof(AudioSource), typeof(CycleMaster)).Sound("creepyLaughter");
        GameObject pause = Build.Obj("PauseManager", canvas.transform, typeof(RectTransform), typeof(PauseManager));
        Build.Obj("PauseUI", pause.transform, typeof(RectTransform), typeof(Text)).With<Text>(t => t.text = "PAUSED");
        // After CycleMaster, whose Start sets timeScale 1: the countdown's slowed time comes last.
        GameObject countDown = Build.Obj("GameStartCountDown", canvas.transform, typeof(RectTransform), typeof(GameStartCountDown));
        // SuperFlashText starts disabled on the countdown text.
        Build.Obj("CountDownText", countDown.transform, typeof(RectTransform), typeof(Text), typeof(Shadow), typeof(Pulsate), typeof(SuperFlashText))
            .GetComponent<SuperFlashText>().enabled = false;
        Art("SceneRenderer", null, null, typeof(SceneRenderer));
        // The star is made a prefab and handed to StarBackground.
        Build.Obj("StarBackground", typeof(StarBackground)).With<StarBackground>(s => s.starPrefab = Build.Prefab(Art("Star", null, null)));
    }
}
