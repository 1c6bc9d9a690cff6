/*
 * When an object on the "Player" layer enters this trigger, hits its IHitable with dmg and no
 * bullet color. It also spawns hit particles and shakes the camera briefly.
 */
using UnityEngine;

public class HurtPlayerOnCollision : MonoBehaviour
{
    public int dmg = 1;
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("Player"))
        {
            return;
        }

        IHitable hittable = other.GetComponent<IHitable>();
        if (hittable == null)
        {
            Debug.LogError("No hittable on player found. [" + gameObject.name + "]");
            return;
        }
        hittable.Hit(BulletColor.NULL, dmg, transform.position, gameObject);
        // The particle direction points from the player toward this object.
        ParticleManager.Instance().BulletHit(transform.position, (transform.position - other.transform.position).normalized);
        CameraShake.Instance.Shake(0.15f, 0.04f);
    }
}
