using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Base for tests that use the engine stand-in: a fresh engine, the Debug lines collected in
/// Output, and a fresh temporary working folder (where `score` and `userFile` go), all undone
/// after the test.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly List<string> Output = new List<string>();
    protected readonly string WorkDir;
    private readonly string oldDir = Directory.GetCurrentDirectory();
    private readonly Action<string> oldOutput = Engine.Output;

    protected EngineTest()
    {
        Engine.Reset();
        Engine.Output = Output.Add;
        WorkDir = Path.Combine(Path.GetTempPath(), "enginetest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(WorkDir);
        Directory.SetCurrentDirectory(WorkDir);
    }

    /// <summary>Runs n frames of 0.02 s.</summary>
    protected static void Step(int n = 1)
    {
        for (int i = 0; i < n; i++) Engine.Step();
    }

    public virtual void Dispose()
    {
        Directory.SetCurrentDirectory(oldDir);
        Engine.Output = oldOutput;
        Engine.Reset();
        try { Directory.Delete(WorkDir, true); } catch (IOException) { }
    }
}
