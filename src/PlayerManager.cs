/*
 * Tracks registered player Health components and ends the game. Every CHECK_TIME seconds, Update
 * looks for a living player. When none is alive and, in single-player, no respawn is left,
 * GameOver broadcasts GAME_OVER, destroys the players, input object and pickups, and loads the
 * next scene after a delay. AbortGame takes the same path toward the lobby. END_OF_WORLD stops
 * further checks once the end has begun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using sdk.messaging;

public class PlayerManager : MonoBehaviour
{
    private float timeTillSceneChange = 1.3f;

    private static PlayerManager instance;

    public List<Health> players = new List<Health>();

    /// <summary>
    /// Starting at -1 delays the first check to about 1.1 seconds of scaled time; after that a
    /// check runs every 0.1 seconds.
    /// </summary>
    private float elapsed = -1;
    private bool DEBUG_preventLvlEnd = false;

    private bool END_OF_WORLD = false;

    private const float CHECK_TIME = 0.1f; // seconds

    public static PlayerManager Instance
    {
        get { return instance; }
    }

    public void RegisterPlayer(Health player)
    {
        players.Add(player);
    }

    void Awake()
    {
        instance = this;
    }

    public bool IsSinglePlayerGame()
    {
        return players.Count == 1;
    }

    public bool IsPlayer(Health entity)
    {
        return players.Contains(entity);
    }

    public void AbortGame()
    {
        END_OF_WORLD = true;
        if (IsSinglePlayerGame())
        {
            SinglePlayerLives.Instance.SetToZero();
        }

        foreach (Health t in players)
        {
            t.Kill();
        }

        GameOver("lobby");
    }

    private void GameOver(string nextScene = "highScore")
    {
        END_OF_WORLD = true;
        // SendMsg only queues, so listeners such as Statistics receive GAME_OVER on
        // MessagingSystem's next Update.
        sdk.messaging.MessagingSystem.Instance.SendMsg(sdk.messaging.MessageType.GAME_OVER.ToString(), new sdk.messaging.messages.GenericMsg(string.Empty));

        Destroy(GameObject.Find("InControl"));
        foreach (Health t in players)
        {
            Destroy(t.gameObject);
        }

        Destroy(GameObject.Find("Players"));
        PickupSpawner.Instance.DestroyPickupsAndStopSpawner();

        if (!DEBUG_preventLvlEnd)
        {
            StartCoroutine(LoadLevel(nextScene));
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (!END_OF_WORLD && elapsed >= CHECK_TIME)
        {
            elapsed = 0;
            bool gameOver = true;
            // An empty players list counts as game over.
            foreach (Health player in players)
            {
                if (player.IsAlive)
                {
                    gameOver = false;
                    break;
                }
            }

            // Single-player means exactly one registered player. Remaining lives keep the game
            // going even while that player is dead.
            if (IsSinglePlayerGame() && SinglePlayerLives.Instance.PlayerMayRespawn())
                gameOver = false;

            if (gameOver)
            {
                GameOver();
            }
        }
    }

    private IEnumerator LoadLevel(string nextScene)
    {
        // WaitForSeconds uses scaled time, so at timeScale 0.5 the 1.3 second wait lasts 2.6 real
        // seconds.
        yield return new WaitForSeconds(timeTillSceneChange);
        Application.LoadLevel(nextScene);
    }
}
