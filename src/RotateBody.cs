/*
 * Spins the boss at a random speed for a set time, then restores the default rotation speed on
 * exit.
 */
using UnityEngine;

public class RotateBody : AbstractState
{
    public RotateBody(IBoss boss, float time) : base(boss)
    {
        duration = time;
    }

    public override void Enter()
    {
        base.Enter();

        // With integer arguments Random.Range excludes the upper bound, giving 360 to 899; this
        // overrides the rotation that base.Enter started.
        boss.StartRotating(Random.Range(360, 900));
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if( elapsed > this.duration)
        {
            isFinished = true;
        }
    }

    public override void Exit()
    {
        base.Exit();
        // reset rotation
        boss.StartRotating(Boss.DEFAULT_ROT_SPEED);
    }
}
