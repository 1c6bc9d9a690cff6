/// <summary>
/// Resets every orbit, activates it and makes it fire, laser orbits included, for the given
/// duration. Exit stops rotation and firing and switches all orbits off.
/// </summary>
public class ShootWithAll : AbstractState
{

    public ShootWithAll(IBoss boss, float time) : base(boss)
    {
        duration = time;
    }

    public override void Enter()
    {
        base.Enter();
        foreach (var o in boss.Orbits)
        {
            // Each orbit is stopped before it is restarted, so no earlier rotation or firing
            // carries over.
            o.StopShootingAllWeapons();
            o.StopRotating();
            o.SetActive();
            o.StartShootingAllWeapons();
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
        foreach (var o in boss.Orbits)
        {
            o.StopRotating();
            o.StopShootingAllWeapons();
            o.SetOff();
        }
    }

}
