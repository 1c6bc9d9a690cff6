/// <summary>
/// Raises the receiver's Motion.MaxVelocity to 1.5 times InitialMaxVelocity on pickup, so 10
/// becomes 15. On time-out it restores the initial value, but only if this instance is still the
/// receiver's most recent pickup of its name in PickupSpawner, so an older speed pickup expiring
/// does not cut a newer one short.
/// </summary>
public class PickupSpeed : Pickup
{
    protected override void OnPickup(UnityEngine.GameObject receiver)
    {
        Motion motion = receiver.GetComponent<Motion>();
        motion.MaxVelocity = motion.InitialMaxVelocity*1.5f;
    }

    protected override void OnTimeOut(UnityEngine.GameObject receiver)
    {
        if (PickupSpawner.Instance.IsMostRecentPlayerPickup(gameObject, receiver))
        {
            Motion motion = receiver.GetComponent<Motion>();
            motion.MaxVelocity = motion.InitialMaxVelocity;
        }
    }
}
