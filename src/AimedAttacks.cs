/*
 * Waits a fixed time on its own timer and then marks itself finished, resetting that timer so the
 * next entry waits the full time again.
 */
using UnityEngine;

public class AimedAttacks : AbstractState
{
    private float timeToWait;
    private float timeWaited;

    public AimedAttacks(IBoss boss, float time) : base(boss)
	{
		timeToWait = time;
    }

    public override void Update(float deltaTime)
    {
        timeWaited += deltaTime;
        if(timeWaited > timeToWait)
        {
            timeWaited = 0f;
            isFinished = true;
        }
    }
}
