/*
 * Plays its clip on pickup; at timeout, restores the default track only if it is the most recent
 * global pickup.
 */
using UnityEngine;

public class PickupMystery : Pickup
{
    public AudioClip clip;

    protected override void OnPickup(GameObject receiver)
    {
        GameMusic.Instance.ChangeTrack(clip);
    }

    protected override void OnTimeOut(GameObject receiver)
    {
        if (PickupSpawner.Instance.IsMostRecentGlobalPickup(gameObject))
        {
            GameMusic.Instance.ChangeTrack(GameMusic.Instance.DefaultClip);
        }
    }
}
