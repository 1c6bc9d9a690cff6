/*
 * Covers the splash screen, main menu, settings, quit and lobby. Tests use Play when they inspect
 * scene objects afterwards, and HostRun when they only check printed lines and files. Settings
 * live in "userFile" in the working folder. A missing or unparsable file is reported and replaced
 * with defaults. Lobby tests join players with Q taps on the keyboard and with pad buttons and
 * sticks.
 */
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Splash, main menu, settings, quit and the lobby, through the host.</summary>
public class MenuTests : EngineTest
{
    /// <summary>
    /// Runs the scene in-process with seed 1; each script entry is a timed command.
    /// </summary>
    static void Play(string scene, params string[] script) { Host.Run(scene, 1, script); }

    [Fact]
    public void SplashLeadsToTheMenuAndWritesDefaultSettings()
    {
        string folder = HostRun.NewFolder();
        var lines = HostRun.Run("2.9 dump; 3.5 dump; 3.6 quit", folder: folder);
        Assert.Equal("scene: splash", lines[0]);
        // A fresh folder has no settings file, so the error is printed and default settings,
        // including graphicsQuality 2, are written.
        Assert.Contains("Error: File does not exist: userFile.", lines);
        // At 2.9 seconds the splash is still showing; the menu loads later.
        Assert.InRange(lines.IndexOf("dump: splash time 2.90 timeScale 1.00"), 0, lines.IndexOf("scene: menuMain"));
        Assert.Contains("\"graphicsQuality\":2", File.ReadAllText(Path.Combine(folder, "userFile")));
    }

    [Fact]
    public void MenuMusicIsMadeOnceAlsoAfterReturning()
    {
        // Going to the lobby and escaping back loads menuMain a second time, and still only one
        // MenuSounds exists.
        Play("menuMain", "0.1 click Play", "0.5 tap Escape", "1 quit");
        Assert.Equal("menuMain", Engine.SceneName);
        Assert.Single(Object.FindObjectsOfType<MenuSounds>());
    }

    [Fact]
    public void SavedSettingsAreAppliedAtTheNextStart()
    {
        Play("menuMain", "0.1 type NameInput Alice", "0.1 type QualitySlider 0", "0.2 click Save", "0.3 quit");
        Assert.Contains("\"userName\":\"Alice\"", File.ReadAllText("userFile"));
        // Changing the level before the next start shows that the saved 0 is applied again on
        // load, not left over from before.
        QualitySettings.SetQualityLevel(3);
        Play("menuMain", "0.1 quit");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal("Alice", GameObject.Find("NameInput").GetComponent<InputField>().text);
        // The highScore scene fills in the name from the same file.
        Play("highScore", "0.1 quit");
        Assert.Equal("Alice", GameObject.Find("NameInput").GetComponent<InputField>().text);
    }

    [Fact]
    public void BrokenSettingsFileFallsBackToDefaults()
    {
        File.WriteAllText("userFile", "{broken");
        Play("menuMain", "0.1 quit");
        // An unparsable file produces the same message as a missing one.
        Assert.Contains("Error: File does not exist: userFile.\nFile will be created.", Output);
        Assert.Equal("Sitll Ill", GameObject.Find("NameInput").GetComponent<InputField>().text);
        Assert.Contains("\"graphicsQuality\":2", File.ReadAllText("userFile"));
    }

    [Fact]
    public void QuitShowsTheSplashAgainThenQuits()
    {
        var lines = HostRun.Run("3.5 click Quit");
        // Quit passes through the splash a second time, and "quit" is the last non-empty line
        // printed.
        Assert.Equal(2, lines.Count(l => l == "scene: splash"));
        Assert.Equal("quit", lines.Last(l => l.Length > 0));
    }

    [Fact]
    public void KeyboardPlayerJoinsOnceAndStartsTheGameAtItsCorner()
    {
        var lines = HostRun.Run("0.5 tap Q; 0.7 dump; 1 tap Q; 1.5 dump; 2 quit", "lobby");
        Assert.Contains("ReadyInstruction: Press again when ready", lines);
        Assert.Equal(3, lines.TakeWhile(l => l != "scene: game").Count(l => l.StartsWith("JoinInstruction")));
        Assert.Contains("scene: game", lines);
        // The first player is expected once in the game, with 5/5 and at the corner (-8.9, -4.0).
        Assert.Single(lines.SkipWhile(l => l != "scene: game"), l => l.StartsWith("Player(Clone): 5/5 at (-8.9, -4.0)"));
    }

    [Fact]
    public void JoinedPlayerIsColouredAndArmed()
    {
        Play("lobby", "0.5 tap Q", "0.7 quit");
        Controls player = Object.FindObjectOfType<Controls>();
        // Player 0's aim takes ColorMatcher's colour for index 0, and its gun's bullet prefab gets
        // a colour other than NULL.
        Assert.Equal(ColorMatcher.Instance.GetColor(0), player.transform.Find("Aim").GetComponent<SpriteRenderer>().color);
        Assert.NotEqual(BulletColor.NULL, player.GetComponentInChildren<Gun>().bulletPrefab.GetComponent<Bullet>().color);
        // A frame that runs two fixed steps: one tap joins and does not also confirm.
        Play("lobby", "0.2 quit");
        // With timeScale 2, one Step runs two fixed steps while Q is held. The lobby must stay
        // loaded with a single player.
        Time.timeScale = 2;
        Input.SetKey(KeyCode.Q, true);
        Step();
        Input.SetKey(KeyCode.Q, false);
        // Five more steps with Q released give any wrong start time to show.
        Step(5);
        Assert.Equal("lobby", Engine.SceneName);
        Assert.Single(Object.FindObjectsOfType<Controls>());
    }

    [Fact]
    public void EscapeLeavesTheLobby()
    {
        Play("lobby", "0.2 tap Escape", "0.5 quit");
        Assert.Equal("menuMain", Engine.SceneName);
    }

    [Fact]
    public void PadCyclesBodiesWhileHeldAndStartsWithTheKeyboardPlayer()
    {
        // A keyboard player joins too and waits, so the pad's second Start shows its ready look without starting the game.
        Play("lobby", "0.2 pad 0 Start 1", "0.3 pad 0 Start 0", "0.35 tap Q", "0.4 pad 0 LeftStickX 1", "1.1 pad 0 LeftStickX 0", "1.2 pad 0 Start 1", "1.3 pad 0 Start 0", "1.4 quit");
        // The pad player is the only Controls with a device.
        Transform pad = Object.FindObjectsOfType<Controls>().Single(c => c.device != null).transform;
        Assert.Equal("Body1", pad.GetComponentsInChildren<SpriteRenderer>().First(r => r.name == "Body").sprite.name);
        Transform panel = GameObject.Find("Panel0").transform;
        // A font size of 48 and a hidden left arrow are the ready look checked on panel 0.
        Assert.Equal(48, panel.Find("ReadyInstruction").GetComponent<Text>().fontSize);
        Assert.False(panel.Find("LeftArrow").GetComponent<Image>().enabled);
        var lines = HostRun.Run("0.2 pad 0 Start 1; 0.3 pad 0 Start 0; 0.5 tap Q; 0.8 tap Q; 1 pad 0 Start 1; 1.1 pad 0 Start 0; 1.5 dump; 2 quit", "lobby");
        // Once the pad and the keyboard player are both ready, the game starts with two players.
        Assert.Equal(2, lines.SkipWhile(l => l != "scene: game").Count(l => l.StartsWith("Player(Clone)")));
        // A fifth pad finds no panel left and does not join.
        Play("lobby", Enumerable.Range(0, 5).SelectMany(n => new[] { "0." + (n + 2) + " pad " + n + " Start 1", "0." + (n + 2) + "5 pad " + n + " Start 0" }).Append("0.8 quit").ToArray());
        // Five pads press Start at staggered times, but only four join.
        Assert.Equal(4, Object.FindObjectsOfType<Controls>().Length);
        Assert.DoesNotContain(Output, l => l.Contains("Exception"));
    }
}
