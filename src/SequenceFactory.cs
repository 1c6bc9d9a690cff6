/*
 * Builds the boss's attack sequences as chains of states. Each factory creates its states, links
 * each one to the next with Next and returns the first, so a sequence runs from its head and the
 * last state has no successor. The timings and counts passed here are fixed when the sequence is
 * built.
 */
using System.Collections.Generic;

public class SequenceFactory
{
    // Example for sequence
    public static IState CreateSpiralSequence(IBoss boss)
    {
        var s1 = new Wait(boss, 1);
        // PrepareSpiralShoot has to run directly before SpiralShoot, because SpiralShoot only
        // fires the orbits PrepareSpiralShoot set Active.
        var s2 = new PrepareSpiralShoot(boss);
        var s3 = new SpiralShoot(boss, 7f);
        var s4 = new Wait(boss, 0.5f);
        var s5 = new Shuffle(boss, 2.5f);

        s1.Next(s2).Next(s3).Next(s4).Next(s5);
        return s1;
    }

    public static IState CreateRandomShotsSequence(IBoss boss)
    {
        // Int Random.Range excludes the maximum, so this shoots 5 to 9 times, and s3 below shoots
        // 1 to 3 times.
        var s1 = new ShootNTimesWithAnyOrbit(boss, 5, 10);
        var s2 = new Wait(boss, 0.5f);
        var s3 = new ShootNTimesWithAnyOrbit(boss, 1, 4);

        s1.Next(s2).Next(s3);
        return s1;
    }

    public static IState CreateShootOnceWithAll(IBoss boss)
    {
        var s1 = new Wait(boss, 1);
        var s2 = new ShootOnceWillAllOrbits(boss, 5);

        s1.Next(s2);
        return s1;
    }

    public static IState CreateChaoticSequence(IBoss boss)
    {
        // One leading Wait plus three Wait and ChaosShoot pairs makes seven states, ending in a
        // ChaosShoot.
        List<IState> states = new List<IState>();

        states.Add(new Wait(boss, 0.3f));
        for (int i = 0; i < 3; i++)
        {
            states.Add(new Wait(boss, 0.3f));
            states.Add(new ChaosShoot(boss));
        }
        // Links state i to state i+1 for every index except the last.
        for (int i = 0; i < states.Count - 1; i++)
        {
            states[i].Next(states[i + 1]);
        }
        return states[0];
    }

    public static IState CreateStartStopSequence(IBoss boss)
    {
        List<IState> states = new List<IState>();
        states.Add(new Wait(boss, 0.3f));
        states.Add(new StartStop(boss));
        states.Add(new Wait(boss, 0.3f));
        for (int i = 0; i < states.Count - 1; i++)
        {
            states[i].Next(states[i + 1]);
        }
        return states[0];
    }

    public static IState CreateLeftRightSequence(IBoss boss)
    {
        List<IState> states = new List<IState>();
        states.Add(new Wait(boss, 0.3f));
        // The LeftRight flag flips between the two halves, and each half ends with a ShootWithAll
        // lasting 3 followed by a pause.
        states.Add(new LeftRight(boss, true));
        states.Add(new Wait(boss, 0.15f));
        states.Add(new ShootWithAll(boss, 3));
        states.Add(new Wait(boss, 0.5f));

        states.Add(new LeftRight(boss, false));
        states.Add(new Wait(boss, 0.15f));
        states.Add(new ShootWithAll(boss, 3));
        states.Add(new Wait(boss, 0.3f));
        for (int i = 0; i < states.Count - 1; i++)
        {
            states[i].Next(states[i + 1]);
        }
        return states[0];
    }

    public static IState CreateRotateBody(IBoss boss)
    {
        var s1 = new Wait(boss, 0.5f);
        // The speed factor is drawn once, when the sequence is built, so every run of this chain
        // reuses it.
        var s2 = new RotateBody(boss, UnityEngine.Random.Range(0.5f, 1.4f));
        var s3 = new Wait(boss, 0.5f);

        s1.Next(s2).Next(s3);
        return s1;
    }

    /// <summary>
    /// postWait sets the pause after the spawn and defaults to 2.
    /// </summary>
    public static IState CreateTurretSpawnState(IBoss boss, float postWait = 2f)
    {
        List<IState> states = new List<IState>();

        states.Add(new Wait(boss, 1f));
        states.Add(new SpawnTurret(boss));
        states.Add(new Wait(boss, postWait));

        for (int i = 0; i < states.Count - 1; i++)
        {
            states[i].Next(states[i + 1]);
        }
        return states[0];
    }

    public static IState CreateTurretSpawnStateMultiple(IBoss boss, float postWait = 30f)
    {
        List<IState> states = new List<IState>();

        // Four SpawnTurret states follow each other; each one finishes in its Enter, and a default
        // wait of 30 follows them.
        states.Add(new Wait(boss, 1f));
        states.Add(new SpawnTurret(boss));
        states.Add(new SpawnTurret(boss));
        states.Add(new SpawnTurret(boss));
        states.Add(new SpawnTurret(boss));
        states.Add(new Wait(boss, postWait));

        for (int i = 0; i < states.Count - 1; i++)
        {
            states[i].Next(states[i + 1]);
        }
        return states[0];
    }
}
