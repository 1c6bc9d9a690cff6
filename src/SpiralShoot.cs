/// <summary>
/// precondition: prepareSpiralShootState has to be executed
/// </summary>
public class SpiralShoot : AbstractState
{

    /// <summary>
    /// needsPreparation marks that PrepareSpiralShoot must run first. The duration given here holds
    /// only until Enter replaces it with a random value from 3 to 7.
    /// </summary>
    public SpiralShoot(IBoss boss, float duration = 7.0f) : base(boss)
    {
        needsPreparation = true;
        this.duration = duration;
    }

    public override void Enter()
    {
        base.Enter();
        // Cleared so that orbits from an earlier run are not stopped again in Exit.
        relevantOrbits.Clear();
        duration = UnityEngine.Random.Range(3f, 7f);

        var dir = Helpers.RandomRotDirection();
        // The int range gives 15 to 24. Using one speed and one direction for every orbit keeps
        // them turning together.
        var beamSpeed = UnityEngine.Random.Range(15, 25);

        foreach (var o in boss.Orbits)
        {
            // Orbits that are not in the Active state are left as they are.
            if (o.CurState == Orbit.State.Active)
            {
                relevantOrbits.Add(o);
                o.StartShootingAllWeapons();
                o.StartRotating(beamSpeed, dir);
            }
        }

        if (relevantOrbits.Count == 0)
        {
            UnityEngine.Debug.LogError(" no relevanat orbits found - error in preparation?");
        }
        if (relevantOrbits.Count > 2)
        {
            UnityEngine.Debug.LogError("too many orbits for laser found - error in prep?");
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (elapsed > duration)
        {
            isFinished = true;
        }
    }

    public override void Exit()
    {
        base.Exit();
        // Only the orbits started here are stopped, and their rotation keeps running.
        foreach (var o in relevantOrbits)
        {
            o.StopShootingAllWeapons();
            o.SetOff();
        }
    }

}
