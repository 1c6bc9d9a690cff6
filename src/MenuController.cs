/*
 * Turns Menu* messages into calls on the scene's PauseManager. It pauses only when the game is not
 * paused, and unpauses or quits only when it is.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

    PauseManager pauseManager;

    private void OnLevelWasLoaded(int level)
    {
        // pauseManager stays null until the first level load, and every handler does nothing while
        // it is null.
        pauseManager = FindObjectOfType<PauseManager>();
    }

	void MenuPause() 
    {
        if (pauseManager != null && !pauseManager.IsPaused)
        {
            pauseManager.StartPause();
        }
    }

    void MenuUnPause()
    {
        if (pauseManager != null && pauseManager.IsPaused)
        {
            pauseManager.EndPause();
        }
    }

    void MenuQuitGame()
    {
        if (pauseManager != null && pauseManager.IsPaused)
        {
            // Quitting unpauses first, then broadcasts GAME_OVER and aborts the game through
            // PlayerManager.
            MenuUnPause();
            sdk.messaging.MessagingSystem.Instance.SendMsg(
                sdk.messaging.MessageType.GAME_OVER.ToString(), new sdk.messaging.messages.GenericMsg(string.Empty)
            );
            PlayerManager.Instance.AbortGame();
        }
    }
}
