using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using fuckyoumoments;
using InControl;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The game scene, played from the lobby through the host.</summary>
public class GameTests : EngineTest
{
    const string Join = "0 tap Q; 0.5 tap Q; 1 tap Q";                       // a keyboard player, the game from 0.52 s
    /// <summary>
    /// The same join as Join, but with a pad: Q is tapped at 0 and 0.5, and pad 0's Start is
    /// pressed and released at 0.2 and again at 0.6.
    /// </summary>
    const string JoinPad = "0 tap Q; 0.2 pad 0 Start 1; 0.3 pad 0 Start 0; 0.5 tap Q; 0.6 pad 0 Start 1; 0.7 pad 0 Start 0";
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    public GameTests()
    {
        // CycleMaster's static events would keep the handlers of earlier in-process games.
        foreach (FieldInfo f in typeof(CycleMaster).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
    }

    /// <summary>
    /// Splits only on a semicolon followed by one space, so every script must separate its lines
    /// exactly that way.
    /// </summary>
    static IEnumerable<string> Lines(string script) { return script.Split("; "); }
    static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    /// <summary>The keyboard player sweeps the screen's edges aiming across, shielded by the cheat key (LeftAlt+2: players[0]); a dump a second.</summary>
    static IEnumerable<string> Sweep(int until)
    {
        string[] legs = { "D UpArrow", "W LeftArrow", "A DownArrow", "S RightArrow" };
        foreach (string l in Lines(Join)) yield return l;
        for (int t = 2; t < until; t++)
        {
            // From t = 6, on every t with t % 4 == 2 (6, 10, 14, …), leg i = (t - 6) / 4 begins:
            // the keys of the previous leg are released, and the new leg's keys go down together
            // with the cheat key, which is released 0.1 s later. At t = 10, i = 1: "10 up D", "10
            // up UpArrow", "10 down W", "10 down LeftArrow", "10 down LeftAlt", "10 down Alpha2",
            // then "10.1 up LeftAlt" and "10.1 up Alpha2"; i % 4 makes the four legs repeat.
            int i = (t - 6) / 4;
            if (t >= 6 && t % 4 == 2)
            {
                if (i > 0) foreach (string k in legs[(i - 1) % 4].Split(' ')) yield return t + " up " + k;
                foreach (string k in (legs[i % 4] + " LeftAlt Alpha2").Split(' ')) yield return t + " down " + k;
                yield return t + ".1 up LeftAlt"; yield return t + ".1 up Alpha2";
            }
            // A dump at every half second from 2.5 to until − 0.5; PlayUntil calls its condition
            // at each of these.
            yield return t + ".5 dump";
        }
        yield return until + " quit";
    }

    /// <summary>The dumps of a run, each a list of its lines.</summary>
    static List<List<string>> Dumps(List<string> lines)
    {
        // Each "dump: " line opens a new group; later lines join the current group unless they are
        // empty or start with "scene: ", and lines before the first dump are dropped.
        var dumps = new List<List<string>>();
        foreach (string l in lines)
            if (l.StartsWith("dump: ")) dumps.Add(new List<string> { l });
            else if (dumps.Count > 0 && l.Length > 0 && !l.StartsWith("scene: ")) dumps.Last().Add(l);
        return dumps;
    }

    /// <summary>
    /// Takes the last space-separated word of the dump's single "Score: " line; Single throws if
    /// the dump has no such line or more than one.
    /// </summary>
    static int ScoreOf(List<string> dump) { return int.Parse(dump.Single(l => l.StartsWith("Score: ")).Split(' ').Last()); }
    static float[] At(string line)
    {
        // Reads the comma-separated numbers inside the line's last parentheses, so a line ending
        // in "(1.5,-2)" gives [1.5, -2]; the invariant culture makes "." the decimal point
        // whatever the machine's culture is.
        return line.Substring(line.LastIndexOf('(') + 1).TrimEnd(')').Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
    }

    /// <summary>Plays from the lobby in this process from that cycle, sweeping; done is asked each second until it holds.</summary>
    static void PlayUntil(int cycle, int until, Func<bool> done)
    {
        IEnumerable<string> Script()
        {
            foreach (string l in Sweep(until))
            {
                yield return l;
                // Right after the second Q tap, the extra 0.52 dump makes the host stop where
                // currentCycle can be overwritten before any Start runs; after that, any dump line
                // for which done returns true is followed at once by a quit at that dump's time,
                // and the iterator ends.
                if (l == "0.5 tap Q")
                {
                    yield return "0.52 dump";                         // the game scene is built, its Starts not run yet
                    typeof(CycleMaster).GetField("currentCycle", Private).SetValue(Find<CycleMaster>(), cycle);
                }
                else if (l.EndsWith(" dump") && done()) { yield return l.Split(' ')[0] + " quit"; yield break; }
            }
        }
        Host.Run("lobby", 1, Script());
    }

    [Fact]
    public void CountdownAtSlowedTimeThenFight()
    {
        // The dumps at 1.5, 2.5, 3.5 and 4.5 s catch one countdown step each, and the 6 s dump
        // comes after the countdown; each dump's first line ends with the time scale.
        var dumps = Dumps(HostRun.Run(Join + "; 1.5 dump; 2.5 dump; 3.5 dump; 4.5 dump; 6 dump; 6.5 quit", "lobby"));
        string[] counted = dumps.Take(4).Select(d => d.Single(l => l.StartsWith("CountDownText: ")).Substring(15)).ToArray();
        Assert.Equal(new[] { "3", "2", "1", "FIGHT" }, counted);
        Assert.All(dumps.Take(4), d => Assert.EndsWith("timeScale 0.01", d[0]));
        Assert.EndsWith("timeScale 1.00", dumps[4][0]);
        Assert.DoesNotContain(dumps[4], l => l.StartsWith("CountDownText"));
    }

    [Fact]
    public void PlayersMoveStayOnScreenAimAndShootPooledBullets()
    {
        Transform keys = null, pad = null;
        int aliveWhileShooting = 0;
        IEnumerable<string> Script()
        {
            // From 6 to 10 s the keyboard player holds D and LeftArrow, while the pad pushes its
            // left stick up, its right stick right and holds the right trigger; the 9.9 dump gives
            // a point during the shooting at which to count live player bullets.
            foreach (string l in Lines(JoinPad + "; 6 down D; 6 down LeftArrow; 6 pad 0 LeftStickY 1; 6 pad 0 RightStickX 1; 6 pad 0 RightTrigger 1; 9.9 dump")) yield return l;
            Player[] players = UnityEngine.Object.FindObjectsOfType<Player>();
            // The keyboard player is the only one whose Controls has no device.
            keys = players.Single(p => p.GetComponent<Controls>().device == null).transform;
            pad = players.Single(p => p.GetComponent<Controls>().device != null).transform;
            aliveWhileShooting = UnityEngine.Object.FindObjectsOfType<Bullet>().Count(b => b.IsAlive && b.name.StartsWith("PlayerBullet"));
            foreach (string l in Lines("10 up D; 10 up LeftArrow; 10 pad 0 LeftStickY 0; 10 pad 0 RightStickX 0; 10 pad 0 RightTrigger 0; 13 quit")) yield return l;
        }
        Host.Run("lobby", 1, Script());
        Assert.InRange(keys.position.x, 8.6f, 8.9f);                 // held right past the edge: stopped on screen
        Assert.InRange(pad.position.y, 4.7f, 5f);                     // (the camera shakes a little)
        Assert.Equal(90f, keys.eulerAngles.z, 1);                    // aiming left
        Assert.Equal(270f, pad.eulerAngles.z, 1);                    // aiming right
        Assert.True(aliveWhileShooting > 2);
        Bullet[] fired = GameObject.Find("BulletPool").GetComponentsInChildren<Bullet>(true).Where(b => b.name.StartsWith("PlayerBullet")).ToArray();
        Assert.True(fired.Length < 40, fired.Length + " bullets for 80 shots");   // reused from the pool
        Assert.All(fired, b => Assert.False(b.gameObject.activeSelf));              // all returned
    }

    [Fact]
    public void ShapesOfTheBulletsColourDieThenTheBossGrowsAndZoomsOut()
    {
        int phase = 0, shapesBefore = 0;
        float hitWrong = -1, hitRight = -1, bar = 0, full = 0, slow = 0, size = 0, reviverX = 0;
        // The callback is a small state machine over the polls. Phase 0 waits for a score ending
        // in 5, tests damage by colour on one live shape and kills all live shapes. Phase 1, on
        // the next poll, records the time scale, the health bar, the camera size and how far the
        // AutoReviver has moved. After that, the run ends once the boss has more shapes than it
        // had before.
        PlayUntil(5, 400, () =>
        {
            Boss boss = Find<Boss>();
            if (phase == 0 && Score.Instance.PlayerScore % 10 == 5)     // a shape shot dead: 75 (mobs 10, deaths -100)
            {
                bar = HealthbarScript.Instance.health;
                Shape shape = boss.ExoShape.Shapes.First(x => x.IsAlive);
                // The shape is made damagable first, so that a zero loss from the wrong colour can
                // only come from the colour.
                shape.setDamagable(true);
                Color glow = shape.GetComponent<MiPartColorSetter>().glow.color;
                // Finds which of the BulletColor values 1 to 4 ColorMatcher maps to the shape's
                // glow colour; Single fails unless exactly one of them matches.
                BulletColor right = Enumerable.Range(1, 4).Select(i => (BulletColor)i).Single(c => ColorMatcher.Instance.GetColor(c) == glow);
                float cur = shape.GetComponent<Health>().cur;
                // The wrong colour is violet if the right one is green, and green otherwise; both
                // losses are measured from the same cur, so the second hit's loss includes the
                // first's, which the asserts expect to be zero.
                shape.Hit(right == BulletColor.green ? BulletColor.violet : BulletColor.green, 1, Vector3.zero, null);
                hitWrong = cur - shape.GetComponent<Health>().cur;
                shape.Hit(right, 1, Vector3.zero, null);
                hitRight = cur - shape.GetComponent<Health>().cur;
                shapesBefore = boss.ExoShape.Shapes.Count;
                // Stored here and subtracted from the later x in phase 1, so a move of one unit to
                // the left leaves reviverX at +1.
                reviverX = GameObject.Find("AutoReviver").transform.position.x;
                foreach (Shape s in boss.ExoShape.Shapes.Where(x => x.IsAlive)) s.GetComponent<Health>().Kill();
                phase = 1;
            }
            else if (phase == 1)
            {
                slow = Time.timeScale;
                full = HealthbarScript.Instance.health;
                size = Camera.main.orthographicSize;
                reviverX -= GameObject.Find("AutoReviver").transform.position.x;
                phase = 2;
            }
            return phase == 2 && boss.ExoShape.Shapes.Count > shapesBefore;
        });
        Assert.True(bar < 100);                                      // the healthbar follows the shapes
        Assert.Equal(100f, full);                                     // and is full again for the next boss
        Assert.Equal(0, hitWrong);                                    // another colour does no harm
        Assert.Equal(1, hitRight);
        Assert.Equal(0.51f, slow, 2);                                 // slow motion at the boss's death
        Assert.Equal(6, size);                                        // cycle 6 zooms out
        Assert.Equal(1, reviverX, 1);                                 // and moves the AutoReviver left
        Assert.Equal(3, Find<Boss>().Orbits.Count);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MobsSpawnNearTheBossChaseHurtAndScoreTen()
    {
        // Dumps at 8, 9, 10 and 11 s track the first mob line against the player's position at 8
        // s; from 12 s the player holds the right and up arrows, the aim keys used in Sweep, and
        // the 16 s dump shows whether anyone was hurt or scored.
        var dumps = Dumps(HostRun.Run(Join + "; 8 dump; 9 dump; 10 dump; 11 dump; 12 down RightArrow; 12 down UpArrow; 16 dump; 16.1 quit", "lobby"));
        float[] player = At(dumps[0].Single(l => l.StartsWith("Player")));
        var mob = dumps.Take(4).Select(d => At(d.First(l => l.StartsWith("Mob(Clone)")))).ToList();
        Assert.True(mob[0].All(v => Math.Abs(v) <= 5.5f));                          // near the boss
        // Squared distances to the player's position at 8 s; comparing them with their own
        // descending order requires that the mob never gets farther away from one dump to the
        // next.
        var distance = mob.Select(m => Math.Pow(m[0] - player[0], 2) + Math.Pow(m[1] - player[1], 2)).ToList();
        Assert.Equal(distance.OrderByDescending(d => d), distance);                   // coming for the player
        Assert.Contains(dumps, d => d.Any(l => l.StartsWith("Player(Clone): ") && !l.Contains(" 5/5 ")));   // hurt
        // A score from 1 to 74 means mobs were shot and no shape had yet been killed, since a
        // shape kill gives 75.
        Assert.Contains(dumps, d => ScoreOf(d) > 0 && ScoreOf(d) < 75);                   // shot mobs, 10 each
    }

    [Fact]
    public void PickupsApplyAndEndAfterTheirTime()
    {
        Player player = null;
        var seen = new Dictionary<string, object>();
        // Instantiates the named pickup prefab on the player's position so that the player
        // collects it in the next frames; it also refreshes the player field that the later checks
        // read.
        GameObject Place(string name)
        {
            player = Find<Player>();
            GameObject prefab = PickupSpawner.Instance.pickupPrefabs.Single(p => p.name == name);
            return UnityEngine.Object.Instantiate(prefab, player.transform.position, Quaternion.identity);
        }
        Gun Gun() { return player.GetComponentInChildren<Gun>(); }
        IEnumerable<string> Script()
        {
            foreach (string l in Lines(Join + "; 6 dump")) yield return l;
            SpriteRenderer colorPickup = Place("PickupColor").GetComponent<SpriteRenderer>();
            yield return "6.2 dump";
            Color color = colorPickup.color;
            seen["colour"] = ColorMatcher.Instance.GetColor(Gun().bulletPrefab.GetComponent<Bullet>().color) == color;
            Place("PickupShield");
            yield return "6.4 dump";
            seen["shield"] = typeof(Shield).GetField("shieldValue", Private).GetValue(player.GetComponent<Shield>());
            // The cheat key from Sweep, held for 0.2 s, shields the player before the speed,
            // weapon, mystery and slow-time pickups arrive.
            foreach (string l in Lines("6.4 down LeftAlt; 6.4 down Alpha2; 6.6 up LeftAlt; 6.6 up Alpha2")) yield return l;
            Place("PickupSpeed"); Place("PickupWeapon"); Place("PickupMystery");
            yield return "7 dump";
            seen["speed"] = player.GetComponent<Motion>().MaxVelocity;
            seen["weapon"] = Gun().name;
            seen["weaponColour"] = ColorMatcher.Instance.GetColor(Gun().bulletPrefab.GetComponent<Bullet>().color) == color;
            seen["music"] = GameMusic.Instance.GetComponent<AudioSource>().clip.name;
            Place("PickupSlowTime");
            yield return "8 dump";
            seen["slow"] = Time.timeScale;
            yield return "30 dump";
            // By 30 s every timed pickup has run out, so speed, gun, music and time scale are read
            // back together into one string.
            seen["after"] = string.Join(" ", player.GetComponent<Motion>().MaxVelocity, Gun().name, GameMusic.Instance.GetComponent<AudioSource>().clip.name, Time.timeScale);
            yield return "30.1 quit";
        }
        Host.Run("lobby", 1, Script());
        Assert.Equal(true, seen["colour"]);
        Assert.Equal(3f, seen["shield"]);
        Assert.Equal(7.5f, seen["speed"]);
        Assert.Equal("SpreadGun(Clone)", seen["weapon"]);
        Assert.Equal(true, seen["weaponColour"]);                    // the new weapon keeps the colour
        Assert.Equal("mysteryMusic", seen["music"]);
        Assert.InRange((float)seen["slow"], 0.5f, 0.6f);
        Assert.Equal("5 Gun(Clone) gameMusic 1", seen["after"]);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Player>());   // alive all along
    }

    [Fact]
    public void TurretsLeaveTheBossSettleShootAndScore75()
    {
        // Started at cycle 3: the end of cycle 4 allows the turret states.
        var path = new List<Vector3>();
        Turret turret = null;
        bool shot = false, dead = false;
        int score = 0;
        // Once the time scale is 1 and the boss has 2 orbits, the callback kills the boss's live
        // shapes to move the cycle on. It then waits for a Turret and records the boss's position,
        // after which it records the turret's position and whether its gun shoots at each poll.
        // Once the turret is gone, it waits until the score has risen by at least 75 over the last
        // score seen while the turret was alive.
        PlayUntil(3, 500, () =>
        {
            Boss boss = Find<Boss>();
            if (path.Count == 0 && turret == null && Time.timeScale == 1 && boss.Orbits.Count == 2)
                foreach (Shape s in boss.ExoShape.Shapes.Where(x => x.IsAlive)) s.GetComponent<Health>().Kill();
            if (turret == null && path.Count == 0)
            {
                turret = Find<Turret>();
                if (turret != null) path.Add(boss.transform.position);
            }
            if (path.Count == 0) return false;
            if (turret == null) { dead = true; return Score.Instance.PlayerScore - score >= 75; }
            path.Add(turret.transform.position);
            shot |= turret.GetComponentInChildren<BaseGun>().IsShooting();
            score = Score.Instance.PlayerScore;
            return false;
        });
        Assert.True(path.Count > 3, "no turret");
        // path[0] is the boss's position and path[1] is the turret's first position, so the turret
        // must end more than one unit farther from the boss than where it first appeared, and its
        // last step under 0.1 shows that it stopped.
        Assert.True((path[path.Count - 1] - path[0]).magnitude > (path[1] - path[0]).magnitude + 1);   // it leaves the boss
        Assert.True((path[path.Count - 1] - path[path.Count - 2]).magnitude < 0.1f);   // and settles
        Assert.True(shot);
        Assert.True(dead);
    }

    [Fact]
    public void MomentsRunTenSecondsNeverTheSameTwiceInARow()
    {
        var active = new List<(float time, FuckyouType? type)>();
        var effects = new HashSet<string>();
        PlayUntil(2, 90, () =>                                        // after cycle 2 moments charge
        {
            // SingleOrDefault fails the test if two moments are ever active at once.
            AbstractFuckyouMoment on = UnityEngine.Object.FindObjectsOfType<AbstractFuckyouMoment>().SingleOrDefault(m => m.State == State.Active);
            active.Add((Time.time, on == null ? (FuckyouType?)null : on.Type));
            // Each effect is recorded whenever it is seen, whichever moment is active; the last
            // assert only needs each moment's effect to have been seen at some point.
            if (MainCamera.Instance.GetComponent<Grayscale>().enabled) effects.Add(FuckyouType.BackAndWhite + "");
            // With the stub's 1280-pixel screen, a pixelated moment shows up as a render texture
            // 160 pixels wide.
            if (Camera.main.targetTexture.width == Screen.width / 8) effects.Add(FuckyouType.Pixelized + "");
            if (Find<HurtPlayerOnCollision>() != null) effects.Add(FuckyouType.AsteroidRain + "");
            if (UnityEngine.Object.FindObjectsOfType<Mob>().Length > 20) effects.Add(FuckyouType.SwarmSpawn + "");
            if (GameObject.Find("boss").transform.position.magnitude > 1) effects.Add(FuckyouType.RoamingBoss + "");
            return false;
        });
        // Each moment: its type, and the game time from the first poll that saw it to the first that did not.
        var moments = new List<(FuckyouType type, float seconds)>();
        // A moment starts at a poll whose type is not null and differs from the poll before it.
        // FindIndex searches from i for the first poll of another type, and −1 (the run ended
        // during the moment) gives 0 s. Polls at 20.5 (none), 21.5 to 30.5 (one type) and 31.5
        // (none) give that type 10 s.
        for (int i = 1; i < active.Count; i++)
            if (active[i].type != null && active[i].type != active[i - 1].type)
            {
                int end = active.FindIndex(i, a => a.type != active[i].type);
                moments.Add((active[i].type.Value, end < 0 ? 0 : active[end].time - active[i].time));
            }
        string seen = string.Join(", ", moments);
        Assert.True(moments.Count >= 4, seen);
        // The last moment may be cut off by the end of the run, so only the earlier ones must last
        // from 9 to 11 s.
        Assert.All(moments.Take(moments.Count - 1), m => Assert.InRange(m.seconds, 9, 11));
        for (int i = 1; i < moments.Count; i++) Assert.NotEqual(moments[i - 1].type, moments[i].type);
        Assert.All(moments, m => Assert.Contains(m.type + "", effects));
    }

    [Fact]
    public void DeadPlayersReviveByFriendOrAtTheAutoReviverAndOnePlayerHasThreeLives()
    {
        Health keys = null, pad = null;
        var seen = new List<string>();
        // Formats a player as active flag, health and x to one decimal, for example "True 5 at
        // 8.7".
        string State(Health h) { return h.gameObject.activeSelf + " " + h.cur + " at " + h.transform.position.x.ToString("F1", CultureInfo.InvariantCulture); }
        // Counts the enabled Image components under the HPArray that belongs to h, that is, the
        // health icons on display.
        int Icons(Health h) { return GameObject.Find("ShowHP").GetComponentsInChildren<HPArray>().Single(a => a.health == h).GetComponentsInChildren<UnityEngine.UI.Image>().Count(i => i.enabled); }
        IEnumerable<string> Two()
        {
            // The pad joins first, so it revives a friend who joined after it; the keyboard player is shielded to live on.
            foreach (string l in Lines("0 pad 0 Start 1; 0.1 pad 0 Start 0; 0.2 tap Q; 0.5 tap Q; 0.6 pad 0 Start 1; 0.7 pad 0 Start 0; 6 dump")) yield return l;
            keys = UnityEngine.Object.FindObjectsOfType<Controls>().Single(c => c.device == null).GetComponent<Health>();
            pad = UnityEngine.Object.FindObjectsOfType<Controls>().Single(c => c.device != null).GetComponent<Health>();
            keys.GetComponent<Shield>().ArmShield(1000);
            // The pad is placed 0.5 units to the right of the keyboard player and the keyboard
            // player is then killed, so the pad's Action1 press at 6.2 s is close enough to revive
            // it.
            pad.transform.position = keys.transform.position + new Vector3(0.5f, 0, 0);
            keys.Kill();
            yield return "6.2 pad 0 Action1 1";
            seen.Add(State(keys));
            yield return "6.3 pad 0 Action1 0";
            seen.Add(State(keys));                                    // revived by the friend where it fell
            // Two damage to the pad, with 5 health, leaves 3 icons.
            pad.Hit(2, keys.gameObject);
            seen.Add(Icons(pad) + " icons");
            pad.Kill();
            yield return "17.2 dump";                                 // the AutoReviver's time: 5 s a player
            seen.Add(State(pad) + " " + GameObject.Find("AutoReviver").GetComponent<CircleCollider2D>().enabled);
            pad.GetComponent<Shield>().ArmShield(1000);
            pad.cur = 4;                                              // two players: a point back 60 s after the revival's rate is set
            float at = Time.time;
            int t = 18;
            // Dumps every second until at least 62 s of game time have passed since the point back
            // was set up, so the recovery has had time to happen.
            for (; Time.time < at + 62; t++) yield return t + " dump";
            seen.Add(pad.cur + " hp");
            yield return t + " quit";
        }
        Host.Run("lobby", 1, Two());
        float reviverX = GameObject.Find("AutoReviver").transform.position.x;
        // Apart from the expected AutoReviver x being read after the run, the list holds the dead
        // keyboard player, the player revived where it fell, the pad's icons, the pad revived at
        // the AutoReviver with its collider enabled, and the point regained.
        Assert.Equal(new[] { "False 0 at 8.7", "True 5 at 8.7", "3 icons", "True 5 at " + reviverX.ToString("F1", CultureInfo.InvariantCulture) + " True", "5 hp" }, seen);

        var lives = new List<int>();
        IEnumerable<string> Alone()
        {
            foreach (string l in Lines(Join)) yield return l;
            // Kills the lone player at 6, 12 and 18 s and counts the life sprites 0.1 s after each
            // death, expecting 2, 1 and 0; the third death ends in the highScore scene.
            for (int t = 6; t <= 18; t += 6)
            {
                yield return t + " dump";
                Find<Player>().GetComponent<Health>().Kill();
                yield return t + ".1 dump";
                lives.Add(SinglePlayerLives.Instance.GetComponentsInChildren<SpriteRenderer>().Length);
            }
            yield return "21 quit";
        }
        Host.Run("lobby", 1, Alone());
        Assert.Equal(new[] { 2, 1, 0 }, lives);
        Assert.Equal("highScore", Engine.SceneName);
    }

    [Fact]
    public void PadStartPausesAction2ResumesAction3EndsToTheLobby()
    {
        // Start at 7 s pauses the game and Action2 at 8 s resumes it; Start at 9 s pauses again
        // and Action3 at 9.5 s ends the game, so the 12 s dump is taken in the lobby.
        var lines = HostRun.Run(JoinPad + "; 7 pad 0 Start 1; 7.1 pad 0 Start 0; 7.5 dump; 8 pad 0 Action2 1; 8.1 pad 0 Action2 0; 8.5 dump; " +
            "9 pad 0 Start 1; 9.1 pad 0 Start 0; 9.5 pad 0 Action3 1; 9.6 pad 0 Action3 0; 12 dump; 12.1 quit", "lobby");
        var dumps = Dumps(lines);
        Assert.EndsWith("timeScale 0.00", dumps[0][0]);
        Assert.Contains("PauseUI: PAUSED", dumps[0]);
        Assert.EndsWith("timeScale 1.00", dumps[1][0]);
        Assert.DoesNotContain("PauseUI: PAUSED", dumps[1]);
        Assert.StartsWith("dump: lobby", dumps[2][0]);
    }

    [Fact]
    public void AssignControllerGivesThePadOrThrows()
    {
        GameObject Placed()
        {
            GameObject player = new GameObject("Player", typeof(Controls), typeof(AssignController));
            player.GetComponent<AssignController>().desiredControllerIdx = 1;
            return player;
        }
        GameObject without = Placed();
        Step();
        // With no device at index 1, the exception ends up in Output and the player keeps a null
        // device.
        Assert.Contains("UnityException: Cannot assign controller with idx 1 because no controller with that idx is connected", Output);
        Assert.Null(without.GetComponent<Controls>().device);
        // Setting a control on pads 0 and 1 makes InputManager.Devices reach index 1 before the
        // second player is placed.
        InputManager.SetControl(0, InputControlType.Action1, 0);
        InputManager.SetControl(1, InputControlType.Action1, 0);
        GameObject with = Placed();
        Step();
        Assert.Same(InputManager.Devices[1], with.GetComponent<Controls>().device);
        Assert.Null(with.GetComponent<AssignController>());
    }
}
