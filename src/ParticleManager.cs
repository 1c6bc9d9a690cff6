/*
 * Spawns particle effects from assigned prefabs at a given position; hit effects also aim their
 * emitter back along the hit direction or tint it. Other scripts reach it through the static
 * Instance(), which holds whichever ParticleManager ran Awake last.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {
    private static ParticleManager instance;
    
    public GameObject bulletHitEnemy;
    public GameObject bulletHitEnemySome;
    public GameObject playerDestroy;
    public GameObject exoDestroyed;

    public GameObject cycleEnd;
    public GameObject enemyKilled;

    /// <summary>
    /// Speed at which hit particles are thrown back against the incoming direction.
    /// </summary>
    private float bulletImpactRebound = 5;

    /// <summary>
    /// Returns null until some ParticleManager has run Awake.
    /// </summary>
    public static ParticleManager Instance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public void PlayerHit(Vector3 position, Vector3 direction)
    {
        GameObject m_hit = (GameObject)Instantiate(bulletHitEnemy, position, Quaternion.identity);
        // Normalizing keeps the rebound speed at 5 whatever the direction's length: direction (0,
        // 0, 3) gives local velocity (0, 0, -5).
        m_hit.GetComponent<ParticleEmitter>().localVelocity = direction.normalized * -bulletImpactRebound;
    }

    public void CycleEnd(Vector3 position)
    {
        Instantiate(cycleEnd, position, Quaternion.identity);
    }

    public void ExoDestroyed(Vector3 position, Color color)
    {
        GameObject m_hit = (GameObject)Instantiate(exoDestroyed, position, Quaternion.identity);
        m_hit.GetComponent<ParticleAnimator>().colorAnimation[3] = color;
    }

    public void BulletHit(Vector3 position, Vector3 direction, Color color)
    {
        GameObject m_hit = (GameObject)Instantiate(bulletHitEnemy, position, Quaternion.identity);
        // Direction is not normalized here, so rebound speed scales with its length: (0, 0, 2)
        // gives (0, 0, -10).
        m_hit.GetComponent<ParticleEmitter>().localVelocity = direction * -bulletImpactRebound;
        m_hit.GetComponent<Renderer>().material.SetColor("_TintColor", color);
    }

    public void BulletHit(Vector3 position, Vector3 direction)
    {
        GameObject m_hit = (GameObject)Instantiate(bulletHitEnemy, position, Quaternion.identity);
        m_hit.GetComponent<ParticleEmitter>().localVelocity = direction * -bulletImpactRebound;
    }

    public void BulletHitSome(Vector3 position, Vector3 direction)
    {
        GameObject m_hit = (GameObject)Instantiate(bulletHitEnemySome, position, Quaternion.identity);
        m_hit.GetComponent<ParticleEmitter>().localVelocity = direction * -bulletImpactRebound;
    }

    public void PlayerKilled(Vector3 position)
    {
        Instantiate(playerDestroy, position, Quaternion.identity);
    }

    public void EnemyKilled(Vector3 position)
    {
        Instantiate(enemyKilled, position, Quaternion.identity);
    }

    public void Update()
    {
    }
}
