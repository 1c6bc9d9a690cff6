/// <summary>
/// Alternates between a short wait, with all orbits spinning fast, and a short burst from one
/// random orbit, with orbits spinning slowly, until the drawn number of bursts is done. Enter draws
/// the count and starts waiting. Update switches phases once elapsed passes the current phase's
/// random length, and Exit stops the last shooting orbit. It needs at least one orbit with a first
/// weapon, because neither index is checked.
/// </summary>
public class ShootNTimesWithAnyOrbit : AbstractState
{
    enum State { Shoot, Wait }
    State state = State.Wait;

    int minDesiredShots;
    int maxDesiredShots;

    int desiredShots;
    int numShots = 0;

    float timeToWaitBetweenShots;
    float timeToShoot;

    int curShootingOrbit = -1;

    public ShootNTimesWithAnyOrbit(IBoss boss, int minShots = 6, int maxShots = 15) : base(boss)
    {
        minDesiredShots = minShots;
        maxDesiredShots = maxShots;
    }

    int ExistingOrbits { get { return boss.Orbits.Count; } }

    public override void Enter()
    {
        base.Enter();
        // The maximum is exclusive, so the defaults give 6 to 14 bursts.
        desiredShots = UnityEngine.Random.Range(minDesiredShots, maxDesiredShots);
        numShots = 0;
        StartWaiting();
    }

    private void StartWaiting()
    {
        // elapsed is reset in each phase, so it measures the time since the last switch.
        elapsed = 0f;
        state = State.Wait;
        if (curShootingOrbit != -1) boss.Orbits[curShootingOrbit].StopShootingAllWeapons();

        boss.StartRotatingAllOrbitsWithDifferentSpeeds(180, 360);
        timeToWaitBetweenShots = UnityEngine.Random.Range(0.2f, 0.4f);

    }

    private void StartShooting()
    {
        elapsed = 0f;
        state = State.Shoot;
        timeToShoot = UnityEngine.Random.Range(0.2f, 0.5f);
        curShootingOrbit = UnityEngine.Random.Range(0, ExistingOrbits);

        // An orbit whose first weapon is a laser is still picked and counted as a burst, but it
        // does not fire.
        if (boss.Orbits[curShootingOrbit].Weapons[0].Type != WeaponType.LASER)
            boss.Orbits[curShootingOrbit].StartShootingAllWeapons();

        boss.StartRotatingAllOrbitsWithDifferentSpeeds(10, 30);

        numShots += 1;
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        switch (state)
        {
            case State.Shoot:
                if (elapsed > timeToShoot)
                {
                    if (numShots >= desiredShots)
                    {
                        // The last orbit keeps shooting until Exit stops it.
                        isFinished = true;
                    }
                    else
                    {
                        StartWaiting();
                    }
                }
                break;

            case State.Wait:
                if (elapsed > timeToWaitBetweenShots)
                {
                    StartShooting();
                }
                break;

            default:
                break;
        }
    }

    public override void Exit()
    {
        base.Exit();
        if (curShootingOrbit != -1) boss.Orbits[curShootingOrbit].StopShootingAllWeapons();
    }
}
