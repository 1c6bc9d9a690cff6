using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a menu scene, at once or after a delay in scaled seconds; a way to highScore from here
/// shows the table only.
/// </summary>
public class MenuSceneChanger : MonoBehaviour
{
    public const string menuMainName = "menuMain";

    public void ChangeScene(string name, float delay = 0)
    {
        ShowCurrentScore.LoadFromMenu = name == "highScore";
        if (delay > 0)
        {
            StartCoroutine(ChangeSceneDelayed(name, delay));
        }
        else
        {
            SceneManager.LoadScene(name);
        }
    }

    private IEnumerator ChangeSceneDelayed(string name, float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(name);
    }
}
