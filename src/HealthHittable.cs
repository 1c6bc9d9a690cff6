/*
 * Connects bullet hits to the object's Health and plays the hit and death feedback. Once the
 * Health is dead, Hit is ignored. Otherwise it applies damage, shakes the camera more lightly on
 * the Player layer than on others, and plays hit particles directed away from the bullet. OnDeath,
 * subscribed in Start, deactivates the object and then picks effects by layer.
 */
using UnityEngine;
using UnityEngine.UI;
using sdk.messaging;
using sdk.messaging.messages;

public class HealthHittable : MonoBehaviour, IHitable
{
    Health health;

    void Start()
    {
        health = GetComponent<Health>();
        health.OnDeath += OnDeath;
    }

    public void Hit(BulletColor color, float damage, Vector3 bulletPos, GameObject attacker)
    {
        if (health.IsAlive)
        {
            health.Hit(damage, attacker);
            if (this.gameObject.layer == LayerMask.NameToLayer("Player"))
            {
                CameraShake.Instance.Shake(0.15f, 0.06f);
                if (attacker != null)
                {
                    // An asteroid on the Enemies layer that hits a player has its own death
                    // raised; the name match ignores case.
                    if (attacker.layer == LayerMask.NameToLayer("Enemies") && attacker.name.ToUpper().Contains("ASTEROID"))
                    {
                        attacker.GetComponent<Health>().Die();
                    }
                }
            }
            else
            {
                CameraShake.Instance.Shake(0.19f, 0.09f);
            }

            ParticleManager.Instance().PlayerHit(this.transform.position, this.transform.position - bulletPos);
        }
    }


    public void OnDeath(Health sender)
    {
        this.gameObject.SetActive(false);
        if (this.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            ParticleManager.Instance().PlayerKilled(this.transform.position);
            // Negates the viewport position and shifts it by 0.5, putting the screen centre at
            // zero.
            ShockWave.Instance.InitiateSmallShockWave(Camera.main.WorldToViewportPoint(this.transform.position) * -1 + new Vector3(0.5f, 0.5f, 0));
            MessagingSystem.Instance.SendMsg(MessageType.PLAYER_DIED.ToString(), new PlayerDiedMsg(this.gameObject.GetComponent<Health>()));
        }
        else if (this.gameObject.layer == LayerMask.NameToLayer("Enemies"))
        {
            AudioSource.PlayClipAtPoint(GetComponent<AudioSource>().clip, Camera.main.transform.position, 0.2f);
        }
        else
        {
            ParticleManager.Instance().EnemyKilled(this.transform.position);
        }
    }
}
