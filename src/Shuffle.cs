/// <summary>
/// Spins every orbit at a random speed from 150 to 360, in a random direction, until duration is
/// exceeded, then stops them.
/// </summary>
public class Shuffle : AbstractState
{
    const float MIN_ROT_SPEED = 150f;
    const float MAX_ROT_SPEED = 360f;

    public Shuffle(IBoss boss, float duration = 3) : base(boss)
    {
        this.duration = duration;
    }

    public override void Enter()
    {
        base.Enter();
        foreach (var o in boss.Orbits)
        {
            // Int Range(0, 2) gives 0 or 1, which maps to direction +1 or -1.
            var dir = (Rotate.RotDirection)(UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1);
            var speed = UnityEngine.Random.Range(MIN_ROT_SPEED, MAX_ROT_SPEED);
            o.StartRotating(speed, dir);
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (elapsed > duration)
        {
            isFinished = true;
            // Rotation is stopped here in Update, since this state has no Exit override.
            foreach (var o in boss.Orbits)
            {
                o.StopRotating();
            }
        }
    }

}
