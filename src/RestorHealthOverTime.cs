/*
 * Heals its Health one point at a time while it is below max, on a repeating timer that each hit
 * restarts, so healing resumes only after restoreRate seconds without damage. OnEnable subscribes
 * to hits and schedules both the restore timer and a player-count check. Once PlayerManager
 * exists, that check sets the rate and cancels itself.
 */
using UnityEngine;

public class RestorHealthOverTime : MonoBehaviour
{
    public ParticleEmitter healParticles;
    Health health;
    const float BASE_RESTORE_RATE = 30;
    float restoreRate = BASE_RESTORE_RATE;
    float restoreMultiplier = 1;


    void Start()
    {
	
	}
	
    void OnEnable()
    {
        health = GetComponent<Health>();
        health.OnHit += OnHit;

        // Clears both timers first, so re-enabling does not stack duplicate repeats.
        CancelInvoke();
        InvokeRepeating("Restore", restoreRate, restoreRate);
        InvokeRepeating("SetRestoreMultiplier", 1.5f, 1.5f);
    }

    private void SetRestoreMultiplier()
    {
        if (PlayerManager.Instance != null)
        {
            restoreMultiplier = PlayerManager.Instance.players.Count;
            if (restoreMultiplier < 1)
            {
                restoreMultiplier = 1;
            }
            // Never under 45 seconds; with two players the default 30 becomes 60. Taken from the
            // base rate, so a later OnEnable does not multiply it again.
            restoreRate = Mathf.Max(45, BASE_RESTORE_RATE * restoreMultiplier);
            // A restore already waiting takes the new rate.
            if (IsInvoking("Restore"))
            {
                CancelInvoke("Restore");
                InvokeRepeating("Restore", restoreRate, restoreRate);
            }
            CancelInvoke("SetRestoreMultiplier");
        }
    }

    void OnHit(Health sender, float hp)
    {
        if (IsInvoking("Restore"))
        {
            CancelInvoke("Restore");
        }
        // hp is the damage passed with OnHit; a single hit of max or more does not restart the
        // timer.
        if (hp < sender.max)
        {
            InvokeRepeating("Restore", restoreRate, restoreRate);
        }
    }

    void Restore()
    {
        if (health.cur >= health.max)
        {
            return;
        }
        health.AddHealthPoints(1);
        healParticles.Emit(64);
        SoundEffects.HealSFX();
    }

    void OnDisable()
    {
        if (health)
        {
            health.OnHit -= OnHit;
        }
    }
    
}
