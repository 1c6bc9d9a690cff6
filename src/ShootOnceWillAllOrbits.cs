/// <summary>
/// Makes up to maxOrbits orbits fire at once for 0.4, then stops every orbit in Exit. Orbits whose
/// first weapon is a laser are skipped.
/// </summary>
public class ShootOnceWillAllOrbits : AbstractState
{
    float shootDuration = 0.4f;
    int maxOrbits;

    public ShootOnceWillAllOrbits(IBoss boss, int maxOrbits = 5) : base(boss)
    {
        this.maxOrbits = maxOrbits;
    }

    public override void Enter()
    {
        base.Enter();
        int orbits = boss.Orbits.Count;

        if (maxOrbits > orbits)
        {
            foreach (var o in boss.Orbits)
            {
                if (o.Weapons[0].Type != WeaponType.LASER)
                    o.StartShootingAllWeapons();
            }
        }
        else
        {
            // Takes consecutive orbits from a random start and wraps with the modulo. With 7
            // orbits, maxOrbits 5 and start 4, the indices are 4, 5, 6, 0 and 1. Equal counts also
            // take this path and cover every orbit.
            int start = UnityEngine.Random.Range(0, orbits);
            for (int i = 0; i < maxOrbits; i++)
            {
                int index = (start++) % orbits;
                if (boss.Orbits[index].Weapons[0].Type != WeaponType.LASER)
                    boss.Orbits[index].StartShootingAllWeapons();
            }
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (elapsed > shootDuration)
        {
            isFinished = true;
        }
    }

    public override void Exit()
    {
        base.Exit();
        foreach (var o in boss.Orbits)
        {
            o.StopShootingAllWeapons();
        }
    }
}
