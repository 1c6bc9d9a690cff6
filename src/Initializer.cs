/*
 * Clears sdk.DataTransporter, adds a MessagingSystem and creates the PlayerProfileManager
 * singleton in Awake, then in Start has every player known to PlayerManager register its
 * listeners.
 */
using UnityEngine;
public class Initializer : MonoBehaviour
{
    void Awake()
    {
        sdk.DataTransporter.Clear();
        this.gameObject.AddComponent<sdk.messaging.MessagingSystem>();

        new PlayerProfileManager();
    }

    void Start()
    {
        Hack();
    }

    void Hack()
    {
        if (PlayerManager.Instance != null)
        {
            foreach (Health p in PlayerManager.Instance.players)
            {
                p.gameObject.GetComponent<Player>().RegisterListeners();
            }
        }
    }
}
