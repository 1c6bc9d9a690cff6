// The host's lobby scene, and the player, gun and bullet prefabs it shares with the game scene.
using InControl;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// This is Art without a layer: the object gets a blank sprite named after itself.
    /// </summary>
    static GameObject Sprite(string name, Transform parent, params System.Type[] components)
    {
        GameObject go = Build.Obj(name, parent, components);
        go.With<SpriteRenderer>(r => r.sprite = Build.Sprite(name));
        return go;
    }

    /// <summary>A ship body: its sprite and the two glowing parts AutoReviver strips from a corpse.</summary>
    public static GameObject Body(string name)
    {
        // The body is a root sprite with two child sprites named Glow and Glow2.
        GameObject body = Sprite(name, null);
        Sprite("Glow", body.transform);
        Sprite("Glow2", body.transform);
        return body;
    }

    /// <summary>
    /// The player is tagged Friend and sits on the Player layer, which touches Enemies, Pickup and
    /// EnemyBullet. Its health is 5 and its collider radius 0.4.
    /// </summary>
    public static Transform PlayerPrefab()
    {
        GameObject player = Build.Obj("Player", typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(AudioSource),
            typeof(Controls), typeof(Motion), typeof(Health), typeof(HealthHittable), typeof(Player), typeof(PlayerColor),
            typeof(Revivable), typeof(Revivor), typeof(Shield), typeof(RestorHealthOverTime), typeof(MenuController), typeof(Thruster));
        player.tag = "Friend";
        player.Layer("Player");
        player.With<CircleCollider2D>(c => c.radius = 0.4f);
        player.With<AudioSource>(a => a.clip = Build.Clip("playerDeath"));
        player.With<Health>(h => h.max = 5);
        Body("Body").transform.SetParent(player.transform, false);
        // The aim sprite sits 0.6 units above the player's centre.
        Sprite("Aim", player.transform).transform.localPosition = new Vector3(0, 0.6f, 0);
        Sprite("[Shield]", player.transform);
        // The thruster child's emitter is handed to the Thruster component, and the heal child's
        // emitter to RestorHealthOverTime.
        GameObject thruster = Build.Obj("Thruster", player.transform, typeof(ParticleEmitter), typeof(AudioSource), typeof(ThrusterSoundController));
        player.With<Thruster>(t => t.thruster = thruster.GetComponent<ParticleEmitter>());
        ParticleEmitter heal = Build.Obj("HealParticles", player.transform, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
        player.With<RestorHealthOverTime>(r => r.healParticles = heal);
        Build.Obj("HitSounds", player.transform, typeof(AudioSource)).With<AudioSource>(a => a.clip = Build.Clip("hit"));
        Build.Obj("DeathSounds", player.transform, typeof(AudioSource)).With<AudioSource>(a => a.clip = Build.Clip("death"));
        return Build.Prefab(player.transform);
    }

    /// <summary>ColorMatcher, and WeaponProvider with the gun and its bullet prefab.</summary>
    public static WeaponProvider Weapons()
    {
        // ColorMatcher gets four colours: purple, cyan, orange and green.
        Build.Obj("ColorMatcher", typeof(ColorMatcher)).With<ColorMatcher>(m =>
        {
            m.col1 = new Color(0.6f, 0.2f, 1f);
            m.col2 = Color.cyan;
            m.col3 = new Color(1f, 0.5f, 0f);
            m.col4 = Color.green;
        });
        // The bullet is on PlayerBullet, which touches Enemies, Boss and Turret, and it is marked
        // friendly.
        GameObject bullet = Build.Prefab(Sprite("PlayerBullet", null, typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(Bullet)).Layer("PlayerBullet"));
        bullet.With<CircleCollider2D>(c => c.radius = 0.1f);
        bullet.With<Bullet>(b => b.isFriendly = true);
        // The base gun sits on the Pickup layer and fires the player bullet.
        GameObject gun = Build.Prefab(Build.Obj("Gun", typeof(Gun), typeof(AudioSource), typeof(GunSoundController)).Layer("Pickup"));
        gun.With<Gun>(g => { g.type = WeaponType.GUN; g.bulletPrefab = bullet; });
        gun.With<AudioSource>(a => a.clip = Build.Clip("shot"));
        return Build.Obj("WeaponProvider", typeof(WeaponProvider)).With<WeaponProvider>(w =>
        {
            w.baseWeaponPrefab = gun;
            // bulletPrefabs holds one entry, and the game scene reads index 0 for the pickup gun.
            w.bulletPrefabs = new[] { bullet };
        });
    }

    static Text Label(string name, Transform parent, string text)
    {
        return Build.Obj(name, parent, typeof(RectTransform), typeof(Text)).With<Text>(t => t.text = text);
    }

    static GameObject BodySelector(int index, Transform parent, GameObject[] bodies)
    {
        GameObject panel = Build.Obj("Panel" + index, parent, typeof(RectTransform), typeof(Image), typeof(BodySelector));
        // Panels are spaced 4 units apart from x = -6: index 0 at -6, 1 at -2, 2 at 2 and 3 at 6.
        panel.transform.position = new Vector3(-6 + 4 * index, 0, 0);
        panel.With<BodySelector>(s => { s.characterIdx = index; s.availableBodiesPrefabs = bodies; });
        Build.Obj("LeftArrow", panel.transform, typeof(RectTransform), typeof(Image));
        Build.Obj("RightArrow", panel.transform, typeof(RectTransform), typeof(Image));
        Label("JoinInstruction", panel.transform, "Press Q or Start to join");
        GameObject ready = Label("ReadyInstruction", panel.transform, "Press again when ready").gameObject;
        // The ready text blinks and also gets an Image.
        ready.AddComponent<BlinkingText>().doBlinking = true;
        ready.AddComponent<Image>();
        return panel;
    }

    public static void Lobby()
    {
        Build.MainCamera();
        GameObject inControl = Build.Obj("InControl", typeof(InControlManager));
        Weapons();
        GameObject players = Build.Obj("Players");
        GameObject lobby = Build.Obj("Lobby", typeof(Lobby));   // before the panels: its Update runs first
        // All four panels share these four body prefabs.
        GameObject[] bodies = { Build.Prefab(Body("Body0")), Build.Prefab(Body("Body1")), Build.Prefab(Body("Body2")), Build.Prefab(Body("Body3")) };
        GameObject canvas = Build.Obj("Canvas", typeof(RectTransform));
        GameObject panels = Build.Obj("Panels", canvas.transform, typeof(RectTransform));
        for (int i = 0; i < 4; i++) BodySelector(i, panels.transform, bodies);
        Transform playerPrefab = PlayerPrefab();
        MenuSounds music = MenuMusic();
        // MenuSceneChanger sits on a child of the Lobby object.
        Build.Obj("MenuSceneChanger", lobby.transform, typeof(MenuSceneChanger));
        lobby.With<Lobby>(l =>
        {
            l.menuMusicPrefab = music;
            l.playersParent = players.transform;
            l.playersPrefab = playerPrefab;
            l.gameSceneName = "game";
            // Only the InControl object is listed in keepObjects.
            l.keepObjects = new[] { inControl };
            l.inControlManager = inControl.GetComponent<InControlManager>();
            l.panelsPanel = panels;
        });
    }
}
