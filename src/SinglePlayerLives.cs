/*
 * Tracks the three lives of a single-player game and shows them as child icons at the top centre
 * of the view. It destroys itself once more than one player is registered.
 */
using sdk.messaging;
using UnityEngine;

public class SinglePlayerLives : MonoBehaviour {
    private int lives;
    private const int MAX_LIVES = 3;
    float offsetY = 0.75f;

    public static SinglePlayerLives instance;
    public static SinglePlayerLives Instance 
    {
        get { return instance; }
    }

    void Start() {
        // The instance is set in Start, so Instance stays null until this object's Start has run.
        instance = this;

        lives = MAX_LIVES;
        PositionMeCorrectly();
        CycleMaster.CycleStarted += OnCycleStarted;
    }

    void OnDestroy()
    {
        // Unsubscribes from the static event so that it stops calling this object after it is
        // destroyed.
        CycleMaster.CycleStarted -= OnCycleStarted;
    }

    void OnCycleStarted(int cycle)
    {
        PositionMeCorrectly();
    }

    void PositionMeCorrectly()
    {
        Vector3 worldPos = new Vector3(0, Camera.main.orthographicSize, 0);
        this.transform.position = worldPos + new Vector3(0, -offsetY, 0);
    }

    public void SetToZero()
    {
        int remaining = lives;
        // The count is copied first because PlayerDied lowers lives during the loop; looping on
        // lives directly with 3 lives would stop after two calls.
        for (int i = 0; i < remaining; i++)
        {
            PlayerDied();
        }
    }

    public bool PlayerMayRespawn()
    {
        if (lives <= 0)
            return false;

        return true;
    }

    public void PlayerDied()
    {
        lives--;
        // lives is lowered before being used as the child index. Going from 3 to 2 hides child 2,
        // so the icons disappear from the last child backwards.
        this.transform.GetChild(lives).gameObject.SetActive(false);
    }

    void Update()
    {
        if (PlayerManager.Instance.players.Count > 1)
        {
            Destroy(this.gameObject);
        }
    }
}
