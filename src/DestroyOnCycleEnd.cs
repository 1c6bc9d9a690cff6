/*
 * Removes its object when CycleMaster raises CycleEnded, first calling Kill on any Health
 * component. The handler is subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;

public class DestroyOnCycleEnd : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        CycleMaster.CycleEnded += OnCycleEnded;
    }

    void OnDestroy()
    {
        CycleMaster.CycleEnded -= OnCycleEnded;
    }

    private void OnCycleEnded(int nextCycle)
    {
        Health health = GetComponent<Health>();
        if (health != null)
        {
            health.Kill();
        }

        Destroy(gameObject);
    }
}
