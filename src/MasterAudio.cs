/*
 * Controls pitch on the audio mixer that this object's AudioSource outputs to, through the mixer's
 * exposed "MasterPitch" parameter.
 */
using UnityEngine;
using UnityEngine.Audio; 

public class MasterAudio : MonoBehaviour {

	private static MasterAudio instance;
	public static MasterAudio Instance{
		get {return instance;}
	}

	private AudioMixer audioMixer;
	void Awake(){
		instance = this;
	}
	void Start(){
		audioMixer = GetComponent<AudioSource>().outputAudioMixerGroup.audioMixer;
		SetPitch(1f);
	}
	
	public void SetPitchByFunction(float x){
		// The curve is (2 - x) * x: an input of 0 gives 0, 0.5 gives 0.75, 1 gives 1, and values
		// above 1 fall again.
		float result = (1f - x + 1f) * x;
		SetPitch(result);
	}

	public void SetPitch(float pitch){
		if(audioMixer != null){
			audioMixer.SetFloat("MasterPitch", pitch);
		}
			
	}
}
