// The host's part, which Unity's editor and player do for the game: registers the scenes (built in
// code, see Scenes/), runs the engine stand-in's frames and feeds the scripted input.
// dotnet run --project example -- [--scene NAME] [--seed N] [SCRIPT]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Host reads its options, builds and registers the scenes, then advances frames while replaying a
/// timed script in which each line is a time in seconds followed by one command.
/// </summary>
public static class Host
{
    /// <summary>
    /// Arguments are read left to right: --scene and --seed take the next argument as their value,
    /// and any other argument is taken as the script path, with the last one winning. Without a
    /// path the script is read from standard input, and the default scene is splash.
    /// </summary>
    public static void Main(string[] args)
    {
        string scene = "splash", file = null;
        int? seed = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--scene") scene = args[++i];
            else if (args[i] == "--seed") seed = int.Parse(args[++i]);
            else file = args[i];
        }
        TextReader script = file != null ? new StreamReader(file) : Console.In;
        Run(scene, seed, ReadLines(script));
    }

    /// <summary>
    /// The lines are yielded lazily, so Run pulls each line only when the previous one has been
    /// executed.
    /// </summary>
    static IEnumerable<string> ReadLines(TextReader reader)
    {
        string line;
        while ((line = reader.ReadLine()) != null) yield return line;
    }

    /// <summary>
    /// Layers runs first because Build.Layer looks layer names up with LayerMask.NameToLayer, so
    /// the names must be set before any scene builder assigns a layer.
    /// </summary>
    public static void RegisterScenes()
    {
        Scenes.Layers();
        Engine.RegisterScene("splash", Scenes.Splash);
        Engine.RegisterScene("menuMain", Scenes.MenuMain);
        Engine.RegisterScene("lobby", Scenes.Lobby);
        Engine.RegisterScene("game", Scenes.Game);
        Engine.RegisterScene("highScore", Scenes.HighScore);
        Engine.RegisterScene("scoreTest", Scenes.ScoreTest);
    }

    /// <summary>Runs the game from a scene with the script's commands until quit.</summary>
    public static void Run(string scene, int? seed, IEnumerable<string> script)
    {
        // Each Run resets the engine and registers the scenes again. The seed, when one is given,
        // is applied before the scene loads, so any random draws made while the scene is built
        // follow it.
        Engine.Reset();
        RegisterScenes();
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Engine.LoadScene(scene);
        // Blank lines and lines whose first non-space character is # are dropped before any timing
        // is read.
        IEnumerator<string> lines = script.Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#")).GetEnumerator();
        bool more = lines.MoveNext(), quit = false;
        var taps = new List<KeyCode>();
        while (!quit && !Engine.QuitRequested)
        {
            // now is the current frame's time: frame count times frame length, so with 1/30 s
            // frames, frame 30 gives 1.0. The 1e-4 slack lets a line stamped 1.0 run even when
            // that product lands just under 1.0.
            float now = Engine.FrameCount * Engine.FrameTime;
            // Every line that is due runs before the next Step, in script order. A line stamped
            // earlier than the one before it runs as soon as it is reached.
            while (more && !quit && Seconds(lines.Current) <= now + 1e-4f)
            {
                quit = Execute(lines.Current.Trim().Split(new[] { ' ' }, 2)[1], taps);
                more = lines.MoveNext();
            }
            // A quit stops the loop before Step, so no further frame runs after it.
            if (quit) break;
            Engine.Step();
            // A tapped key is released after exactly one Step, so it is held for one frame only.
            foreach (KeyCode key in taps) Input.SetKey(key, false);
            taps.Clear();
        }
        Engine.Output("quit");
    }

    /// <summary>
    /// The time is the first space-separated token, parsed with the invariant culture so that 0.5
    /// reads the same in any locale.
    /// </summary>
    static float Seconds(string line) { return float.Parse(line.Trim().Split(' ')[0], CultureInfo.InvariantCulture); }

    /// <summary>
    /// Only quit returns true. Every other command acts on input or the scene and lets the loop
    /// continue, and unknown words are reported rather than thrown.
    /// </summary>
    static bool Execute(string command, List<KeyCode> taps)
    {
        string[] w = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "down": Input.SetKey(Key(w[1]), true); break;
            case "up": Input.SetKey(Key(w[1]), false); break;
            case "tap": Input.SetKey(Key(w[1]), true); taps.Add(Key(w[1])); break;
            case "pad":
                InputManager.SetControl(int.Parse(w[1]), (InputControlType)Enum.Parse(typeof(InputControlType), w[2]), float.Parse(w[3], CultureInfo.InvariantCulture));
                break;
            case "click": Find(w[1]).GetComponent<Button>().onClick.Invoke(); break;
            case "type":
                GameObject target = Find(w[1]);
                // The text is everything after the object name with its inner spaces kept, so
                // "type NameInput Ann Lee" gives "Ann Lee". When no text follows the name, the
                // text is the empty string.
                string text = command.Split(new[] { ' ' }, 3).Length > 2 ? command.Split(new[] { ' ' }, 3)[2] : "";
                InputField field = target.GetComponent<InputField>();
                // Assigning text does not raise onEndEdit, so it is invoked here as though editing
                // had ended. This runs listeners such as the name store in the highScore scene.
                if (field != null) { field.text = text; field.onEndEdit.Invoke(text); }
                else target.GetComponent<Slider>().value = float.Parse(text, CultureInfo.InvariantCulture);
                break;
            case "dump": Dump(); break;
            case "quit": return true;
            default: Engine.Output("host: unknown command " + w[0]); break;
        }
        return false;
    }

    /// <summary>
    /// Enum.Parse is case-sensitive here, so names must match KeyCode members exactly, e.g. Space
    /// or Return.
    /// </summary>
    static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name); }

    /// <summary>
    /// GameObject.Find only finds active objects. A missing name throws instead of returning null,
    /// which stops the run at the bad script line.
    /// </summary>
    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("host: no active object " + name);
        return go;
    }

    static void Dump()
    {
        // The header line gives the scene, Time.time and timeScale to two decimals. It is followed
        // by one line for each Text and one for each Health, with cur/max and the x, y position to
        // one decimal.
        Engine.Output(string.Format(CultureInfo.InvariantCulture, "dump: {0} time {1:F2} timeScale {2:F2}", Engine.SceneName, Time.time, Time.timeScale));
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            Engine.Output(t.name + ": " + t.text);
        foreach (Health h in UnityEngine.Object.FindObjectsOfType<Health>())
            Engine.Output(string.Format(CultureInfo.InvariantCulture, "{0}: {1}/{2} at ({3:F1}, {4:F1})", h.name, h.cur, h.max, h.transform.position.x, h.transform.position.y));
    }
}
