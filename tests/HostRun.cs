using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Starts the host the README's way (the Example program) in a fresh working folder with a script
/// on standard input, and returns what it printed. A process a run keeps the game's statics apart.
/// </summary>
static class HostRun
{
    public static List<string> Run(string script, string scene = null, int seed = 1, string folder = null, IDictionary<string, string> env = null)
    {
        folder = folder ?? NewFolder();
        var start = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Example.dll"));
        if (scene != null) { start.ArgumentList.Add("--scene"); start.ArgumentList.Add(scene); }
        start.ArgumentList.Add("--seed");
        start.ArgumentList.Add(seed.ToString());
        if (env != null) foreach (var e in env) start.Environment[e.Key] = e.Value;
        using (Process p = Process.Start(start))
        {
            p.StandardInput.Write(script.Replace("; ", "\n"));
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(120000)) p.Kill();
            return output.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        }
    }

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return folder;
    }
}
