/// <summary>
/// Spins all orbits, then halts one orbit at a time to fire for 2 before it resumes spinning, until
/// every orbit has had a turn. Exit stops all orbits and switches them off. Each orbit takes about
/// 4, so three orbits finish after roughly 12.
/// </summary>
public class StartStop : AbstractState
{
    const int LINE_BULLET_ORBITS_REQUIRED = 1;
    const int TURN_SPEED = 90;

    int orbitIndex = 0;
    float turnTime = 2;
    float shootTime = 2;
    float turnSpeed = 300;

    public bool once = true;

    public StartStop(IBoss boss) : base(boss)
    {
    }

    public override void Enter()
    {
        base.Enter();
        foreach (var o in boss.Orbits)
        {
            o.StopShootingAllWeapons();
            o.StopRotating();
            o.SetActive();
            o.StartRotating(turnSpeed, Helpers.RandomRotDirection());
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (elapsed > turnTime)
        {
            // once makes the stop-and-fire happen only one time per orbit, even though Update
            // keeps running during the shooting window.
            if (once)
            {
                // At least one orbit is needed, since index 0 is read without a check.
                boss.Orbits[orbitIndex].StopRotating();
                boss.Orbits[orbitIndex].StartShootingAllWeapons();
                once = false;
            }

            if (elapsed > turnTime + shootTime)
            {
                boss.Orbits[orbitIndex].StartRotating(turnSpeed, Helpers.RandomRotDirection());
                boss.Orbits[orbitIndex].StopShootingAllWeapons();
                orbitIndex++;
                // Resetting elapsed restarts the turn window of 2 for the next orbit.
                elapsed = 0;
                once = true;

                if (orbitIndex >= boss.Orbits.Count)
                {
                    isFinished = true;
                }
            }
        }
    }

    public override void Exit()
    {
        base.Exit();
        // Resets the index and the flag so a later Enter starts from the first orbit.
        orbitIndex = 0;
        once = true;
        foreach (var o in boss.Orbits)
        {
            o.StopRotating();
            o.StopShootingAllWeapons();
            o.SetOff();
        }
    }

}
