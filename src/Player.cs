/*
 * Sets up a player object. On each hit it plays a random hit or death sound with varied pitch. It
 * turns its Health death into a queued PLAYER_DIED message that Statistics counts, and makes
 * itself the owner of all guns among its children. RegisterListeners, called separately, ties
 * START_SLOWTIME and STOP_SLOWTIME from PickupSlowTime to Motion.SlowTimeMultiplier.
 */
using UnityEngine;
using sdk.messaging.messages;

public class Player : MonoBehaviour
{
    public float pitchVariance = 0.1f;
    private AudioSource[] hitSounds;
    private AudioSource[] deathSounds;

    void Start()
    {
        InitSound();

        GetComponent<Health>().OnDeath += sender => 
            sdk.messaging.MessagingSystem.Instance.SendMsg(sdk.messaging.MessageType.PLAYER_DIED.ToString(), new PlayerDiedMsg(sender));

        BaseGun[] guns = transform.GetComponentsInChildren<BaseGun>();
        foreach (BaseGun gun in guns)
        {
            gun.Owner = gameObject;
        }
    }

    public void RegisterListeners()
    {
        // Registering twice adds no duplicates. Delegates to the same method on this object
        // compare equal, and AddListener skips them.
        sdk.messaging.MessagingSystem.Instance.Register(sdk.messaging.MessageType.START_SLOWTIME.ToString(), StartSlow);
        sdk.messaging.MessagingSystem.Instance.Register(sdk.messaging.MessageType.STOP_SLOWTIME.ToString(), StopSlow);
    }

    private void StartSlow(sdk.messaging.IMessage m)
    {
        GetComponent<Motion>().SlowTimeMultiplier = 1.5f;
    }

    private void StopSlow(sdk.messaging.IMessage m)
    {
        GetComponent<Motion>().SlowTimeMultiplier = 1f;
    }

    private void InitSound()
    {
        // Needs child objects named HitSounds and DeathSounds, each with at least one AudioSource.
        hitSounds = transform.Find("HitSounds").GetComponents<AudioSource>();
        deathSounds = transform.Find("DeathSounds").GetComponents<AudioSource>();

        GetComponent<Health>().OnHit += (health, dmg) =>
        {
            // A hit that leaves the health not alive picks from the death sounds instead.
            AudioSource[] sounds = health.IsAlive ? hitSounds : deathSounds;
            AudioSource sound = sounds[Random.Range(0, sounds.Length)];
            sound.pitch = 1 + Random.Range(-pitchVariance, pitchVariance);
            AudioSource.PlayClipAtPoint(sound.clip, Camera.main.transform.position, sound.volume);
        };
    }
}
