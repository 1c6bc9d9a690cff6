/*
 * Fans the boss's orbits out evenly around either the left/right or the down/up axis, and finishes
 * once every orbit has turned to its target. The targets are computed once in Enter and stored per
 * orbit in a dictionary, which Update works through each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeftRight : AbstractState
{
    const int LINE_BULLET_ORBITS_REQUIRED = 1;

    // constant amound of time, bosses turn towards there desired
    // positions and then shoot in one (misplaced) direction
    float turnTime = 2f;
    float shootTime = 2f;
    float turnSpeed = 125f;
    const int TURN_SPEED = 90;

    float openAngle = 40;
    private Vector2 direction;

    private Dictionary<IOrbit, Vector3> desiredLookPositions = new Dictionary<IOrbit, Vector3>();

    public bool once = true;

    /*
     * @param shootHorizontally if true, shoot left/right, else down/up
     */
    public LeftRight(IBoss boss, bool shootHorizontally) : base(boss)
    {
        // Horizontal uses +40 degrees and vertical uses -40, which reverses the direction in which
        // the fan is swept.
        if (shootHorizontally)
        {
            direction = new Vector2(10000, 0);
            openAngle = Mathf.Abs(openAngle);
        }
        else
        {
            direction = new Vector2(0, 10000);
            openAngle = -Mathf.Abs(openAngle);
        }
    }

    public override void Enter()
    {
        base.Enter();

        Vector2 orbitDirection = direction;
        // The fan starts at -openAngle, and each further orbit is rotated another
        // 2*openAngle/count. With 4 orbits shooting horizontally, the targets lie at -40, -20, 0
        // and 20 degrees.
        orbitDirection = Quaternion.AngleAxis(-openAngle, Vector3.forward) * orbitDirection;

        desiredLookPositions.Clear();
        foreach(IOrbit orbit in boss.Orbits)
        {
            orbit.StopShootingAllWeapons();
            orbit.StopRotating();
            orbit.SetActive();
            desiredLookPositions[orbit] = new Vector3(orbitDirection.x, orbitDirection.y, 0);
            orbitDirection = Quaternion.AngleAxis(openAngle * 2 / boss.Orbits.Count, Vector3.forward) * orbitDirection;
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        bool allOrbitsFinished = true;

        foreach(KeyValuePair<IOrbit, Vector3> item in desiredLookPositions)
        {
            // TurnToPos's result is taken as "still turning". The state finishes on the first
            // frame that no orbit reports this, and at once if there are no orbits.
            bool stillTurning = Helpers.TurnToPos(item.Key.GameObject.transform, item.Value, turnSpeed) ;
            allOrbitsFinished &= !stillTurning;
        }

        isFinished = allOrbitsFinished;
    }

    public override void Exit()
    {
        base.Exit();

        foreach(IOrbit orbit in boss.Orbits)
        {
            orbit.StopRotating();
            orbit.StopShootingAllWeapons();
            orbit.SetOff();
        }
    }
}
