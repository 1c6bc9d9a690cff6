using UnityEngine;

public class VolumeController : MonoBehaviour {

	public float volume;
	
	// Use this for initialization
	void Start () {
		AudioListener.volume = volume;

	}
	
	// Update is called once per frame
	void Update () {
		// Set every frame, so changes to the field apply immediately to global audio.
		AudioListener.volume = volume;
	}
}
