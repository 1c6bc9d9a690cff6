/*
 * On the first load in a run, hides the cursor and moves to the main menu after the splash delay.
 * Any later load quits after that delay instead. Either way, saved settings are loaded and
 * applied.
 */
using UnityEngine;
using System.Collections;

public class MenuSplashScreen : MonoBehaviour
{
	public float splashScreenDuration = 3.0f;

    private static bool loadedOnce = false;

	// Use this for initialization
	void Start ()
    {
        if (!loadedOnce)
        {
            Cursor.visible = false;
		    this.GetComponent<MenuSceneChanger>().ChangeScene(MenuSceneChanger.menuMainName, splashScreenDuration);
            loadedOnce = true;
        }
        else
        {
            StartCoroutine(QuitApplicationDelayed());
        }

		MenuSettings.LoadSettingsExtern();
	}

	IEnumerator QuitApplicationDelayed()
	{
		yield return new WaitForSeconds(splashScreenDuration);
		Application.Quit();
	}
}
