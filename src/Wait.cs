/// <summary>
/// Does nothing except finish once elapsed exceeds the given time, which makes it a pause between
/// states.
/// </summary>
public class Wait : AbstractState
{
    public Wait(IBoss boss, float time) : base(boss)
    {
        duration = time;
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (elapsed > duration)
        {
            isFinished = true;
        }
    }
}
