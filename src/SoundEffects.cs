/*
 * Plays the revive and heal clips as one-shots through a single AudioSource. The static methods
 * use the instance set in Awake and the source fetched in Start.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour {

	private AudioSource m_audioSource;
    public AudioClip revive;
    public AudioClip heal;

    private static SoundEffects instance;
	public static SoundEffects Instance{
		get {return instance;}
	}

    void Awake()
    {
        instance = this;
    }

	void Start(){
		m_audioSource = GetComponent<AudioSource>();
	}

	public static void ReviveSFX(){
		instance.m_audioSource.PlayOneShot(instance.revive);
	}

    public static void HealSFX()
    {
        instance.m_audioSource.PlayOneShot(instance.heal);
    }
}
