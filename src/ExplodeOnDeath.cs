/*
 * When its Health reports death, sets off a small screen shock wave and a white particle burst
 * where the object is.
 */
using UnityEngine;

public class ExplodeOnDeath : MonoBehaviour {
    private Health m_health;
    
    private void Start() {
        m_health = GetComponent<Health>();
        m_health.OnDeath += OnHealthDeath;
    }

    private void OnDestroy()
    {
        m_health.OnDeath -= OnHealthDeath;
    }

    private void OnHealthDeath(Health sender)
    {
        // Negates the viewport point and adds 0.5, so viewport (0.25, 0.75) gives (0.25, -0.25).
        ShockWave.Instance.InitiateSmallShockWave(Camera.main.WorldToViewportPoint(transform.position) * -1 + new Vector3(0.5f, 0.5f));
        ParticleManager.Instance().ExoDestroyed(transform.position, Color.white);
    }
}
