/*
 * Pauses by setting the time scale to 0 and unpauses by setting it to 1. It broadcasts GAME_PAUSED
 * or GAME_UNPAUSED, which MainCamera answers with blur, and shows its first child as the pause UI.
 */
using UnityEngine;
using sdk.messaging;
using sdk.messaging.messages;

public class PauseManager : MonoBehaviour
{
    bool isPaused = false;
    Transform ui;

    // Use this for initialization
    void Start()
    {
        // The first child is the pause UI. It starts hidden.
        ui = transform.GetChild(0);
        ui.gameObject.SetActive(false);
    }

    public bool IsPaused
    {
        get { return isPaused; }
    }

    public void StartPause()
    {
        isPaused = true;
        // With a time scale of 0, Time.deltaTime is 0, so scripts driven by deltaTime stop moving.
        Time.timeScale = 0f;
        MessagingSystem.Instance.SendMsg(MessageType.GAME_PAUSED.ToString(), new GenericMsg(string.Empty));

        ui.gameObject.SetActive(true);
    }

    public void EndPause()
    {
        isPaused = false;
        Time.timeScale = 1f;
        MessagingSystem.Instance.SendMsg(MessageType.GAME_UNPAUSED.ToString(), new GenericMsg(string.Empty));

        ui.gameObject.SetActive(false);
    }

}
