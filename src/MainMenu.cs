using UnityEngine;

public class MainMenu : MonoBehaviour
{ 
	public MenuSounds menuMusicPrefab;

	// Use this for initialization
	void Start ()
	{
		// Spawn menu music only when none exists, so returning here never adds a second copy.
		MenuSounds menuMusicObj = FindObjectOfType<MenuSounds>();
		if (menuMusicObj == null)
		{
			Instantiate(menuMusicPrefab);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
