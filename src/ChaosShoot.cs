/*
 * Attack in which every orbit spins in a random direction and the orbits take turns firing. Every
 * turnTime seconds the next orbit with a usable first weapon starts shooting and all others stop.
 * The state finishes after the last orbit has had its turn, and Exit stops and switches off every
 * orbit.
 */
using UnityEngine;

public class ChaosShoot : AbstractState
{
    const int LINE_BULLET_ORBITS_REQUIRED = 1;

    int orbitIndex = -1;
    float turnTime = 0.4f;
    float turnSpeed = 100;
    const int TURN_SPEED = 90;

    public ChaosShoot(IBoss boss)
        : base(boss)
    {
    }

    public override void Enter()
    {
        base.Enter();

        // Starting above turnTime makes the first Update hand the turn to the first orbit at once,
        // instead of after 0.4 seconds.
        elapsed = 1000;
        foreach(IOrbit orbit in boss.Orbits)
        {
            orbit.StopShootingAllWeapons();
            orbit.StopRotating();
            orbit.SetActive();
            orbit.StartRotating(turnSpeed, Helpers.RandomRotDirection());
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if(elapsed > turnTime)
        {
            elapsed = 0;
            orbitIndex++;
            // Skips orbits whose first weapon has type NULL; once none remain, orbitIndex reaches
            // the orbit count and the state ends.
            while(orbitIndex < boss.Orbits.Count && boss.Orbits[orbitIndex].Weapons[0].Type == WeaponType.NULL)
            {
                orbitIndex++;
            }

            if(orbitIndex >= boss.Orbits.Count)
            {
                isFinished = true;
                return;
            }

            foreach(IOrbit orbit in boss.Orbits)
            {
                orbit.StopShootingAllWeapons();
            }
            boss.Orbits[orbitIndex].StartRotating(turnSpeed, Helpers.RandomRotDirection());
            boss.Orbits[orbitIndex].StartShootingAllWeapons();
        }
    }

    public override void Exit()
    {
        base.Exit();
        // Reset so that the next entry starts again from the first orbit.
        orbitIndex = -1;
        foreach(IOrbit orbit in boss.Orbits)
        {
            orbit.StopRotating();
            orbit.StopShootingAllWeapons();
            orbit.SetOff();
        }
    }
}
