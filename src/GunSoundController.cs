/*
 * Plays the shot sound in response to the ShootingStarted, ShootingStopped and GunFired messages,
 * with a slight random pitch. A timer repeats the sound at the gun's fireRate, or after a laser's
 * chargingTime, until ShootingStopped.
 */
using UnityEngine;

public class GunSoundController : MonoBehaviour {

    private float fireRate;
    private AudioSource shotSound;
    private Gun m_gun;
    public float pitchVariance = 0.05f;

    // Use this for initialization
    void Start () {
        shotSound = GetComponent<AudioSource>();
    }

    private void MakeSomeNoise()
    {
        if (!shotSound)
            return;
        // The default variance gives a pitch between 0.95 and 1.05.
        shotSound.pitch = Random.Range(1 - pitchVariance, 1 + pitchVariance);
        // A looping source is restarted, while a one-shot clip overlaps any earlier ones.
        if (shotSound.loop)
        {
            shotSound.Play();
        }
        else
        {
            shotSound.PlayOneShot(shotSound.clip);
        }
    }

    /// <summary>
    /// float.MaxValue means that no timer is running.
    /// </summary>
    private float nextSoundTime = float.MaxValue;
    void ShootingStarted()
    {
        // GetComponentInChildren on the parent searches the parent and all of its descendants. If
        // both a Gun and a LaserGun are found, the laser's chargingTime wins.
        Gun g = transform.parent.GetComponentInChildren<Gun>();
        if (g != null)
        {
            fireRate = g.fireRate;
            MakeSomeNoise();
            nextSoundTime = fireRate;
        }

        LaserGun lasergun = transform.parent.GetComponentInChildren<LaserGun>();
        if (lasergun != null)
        {
            MakeSomeNoise();
            nextSoundTime = lasergun.chargingTime;
        }
    }

    void ShootingStopped()
    {
        nextSoundTime = float.MaxValue;
        if (shotSound != null)
        {
            if (shotSound.loop)
                shotSound.Stop();
        }

    }

    void GunFired()
    {
        if (m_gun == null)
        {
            m_gun = transform.parent.GetComponentInChildren<Gun>();
        }
        MakeSomeNoise();

    }

    // Update is called once per frame
    void Update () {
        if (nextSoundTime != float.MaxValue)
        {
            nextSoundTime -= Time.deltaTime;
            if (nextSoundTime < 0)
            {
                MakeSomeNoise();
                // A looping sound plays only once more, while a one-shot sound repeats every
                // fireRate.
                if (shotSound.loop)
                    nextSoundTime = float.MaxValue;
                else
                    nextSoundTime = fireRate;
            }
        }
    }
}
