/*
 * Readies a spiral attack by turning up to two weapon-carrying orbits to fixed angles of 0 and 90
 * degrees, while the boss body skips its default rotation. Prepare selects the orbits and Enter
 * depends on that selection. The state finishes once none of the chosen orbits is still rotating.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrepareSpiralShoot : AbstractState
{
    const int LINE_BULLET_ORBITS_REQUIRED = 1;
    const int MAX_LINE_BULLET_ORBITS = 2;

    const int TURN_SPEED = 120;

    private Dictionary<IOrbit, Vector3> desiredLookPositions = new Dictionary<IOrbit, Vector3>();

    public PrepareSpiralShoot(IBoss boss) : base(boss)
    {
        EnableDefaultBossRotation = false;
    }

    public override bool Prepare()
    {
        base.Prepare();

        this.relevantOrbits.Clear();

        int orbitCount = 0;

        // The inner loop breaks after the first weapon, so each orbit with at least one weapon is
        // counted once and orbits without weapons are skipped. The search stops as soon as two are
        // found.
        foreach (IOrbit orbit in boss.Orbits)
        {
            foreach (IWeapon weapon in orbit.Weapons)
            {
                orbitCount++;
                relevantOrbits.Add(orbit);

                if (orbitCount == MAX_LINE_BULLET_ORBITS)
                {
                    return true;
                }

                break;
            }
        }

        return orbitCount >= LINE_BULLET_ORBITS_REQUIRED;
    }

    public override void Enter()
    {
        base.Enter();

        foreach (IOrbit orbit in boss.Orbits)
        {
            // All orbits go idle first; then only the chosen ones are made active.
            orbit.SetIdle();
        }

        foreach (IOrbit orbit in relevantOrbits)
        {
            orbit.StopRotating();
            orbit.SetActive();
        }

        desiredLookPositions.Clear();

        if (relevantOrbits.Count > 0)
        {
            relevantOrbits[0].AssumeAngle(0, TURN_SPEED);
        }
        if (relevantOrbits.Count > 1)
        {
            relevantOrbits[1].AssumeAngle(90, TURN_SPEED);
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        bool allOrbitsFinished = true;

        foreach (IOrbit orbit in relevantOrbits)
        {
            // With no chosen orbits this stays true, and the state finishes on its first Update.
            allOrbitsFinished &= !orbit.IsRotating;
        }

        isFinished = allOrbitsFinished;
    }
}
