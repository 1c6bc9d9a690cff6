using UnityEngine;

/// <summary>
/// Specifies whether a game object can be revived or not
/// </summary>
public class Revivable : MonoBehaviour {
    private int remainingRevivalActions = 0;
    // the revival actions needed for one revival
    private int revivalActionsNeeded = 1;

    public void Start()
    {
        // register OnDeath to health component
        Health health = GetComponent<Health>();
        if (health)
        {
            // Only objects with a Health component are hooked. Others never register as dead.
            health.OnDeath += (Health h) => { this.OnDeath(); };
        }
    }

    void SetPlayerActive(bool active)
    {
        GetComponent<Motion>().enabled = active;
    }

    public void OnDeath()
    {
        SetPlayerActive(false);
        // Arms the counter so that Revive does nothing for a player that is not dead.
        remainingRevivalActions = revivalActionsNeeded;
        // AutoReviver.Instance must exist when a player dies.
        AutoReviver.Instance.RegisterTheDead(this);

        if (PlayerManager.Instance.IsSinglePlayerGame())
        {
            SinglePlayerLives.Instance.PlayerDied();
        }
    }

    public void Revive()
    {
        if(remainingRevivalActions > 0)
        {
            remainingRevivalActions--;
            // Reactivates the player only when the last needed action is used.
            if(remainingRevivalActions == 0)
            {
                gameObject.SetActive(true);
                this.GetComponent<Health>().Revive();
                SetPlayerActive(true);
            }
        }
    }
};
