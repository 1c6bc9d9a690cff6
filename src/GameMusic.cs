/*
 * Global music player that can swap to another track. Through messaging-system handlers, it lowers
 * the music to 0.1 while the game is paused and restores it on unpause.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour
{
    private static GameMusic instance;
    public static GameMusic Instance
    {
        get { return instance; }
    }

    private AudioSource musicSource;

    private AudioClip defaultClip;
    public AudioClip DefaultClip
    {
        get { return defaultClip; }
    }

    private float defaultVolume;

    void Awake()
    {
        instance = this;
    }

	void Start ()
	{
		musicSource = GetComponent<AudioSource>();
        // The clip and volume are captured once here; ResetVolume always returns to this volume,
        // not to the last value passed to SetVolume.
        defaultClip = musicSource.clip;
        defaultVolume = musicSource.volume;

        sdk.messaging.MessagingSystem.Instance.Register(
            sdk.messaging.MessageType.GAME_PAUSED.ToString(),
            // lower the volume
            (m) => { SetVolume(0.1f); }
        );

        sdk.messaging.MessagingSystem.Instance.Register(
            sdk.messaging.MessageType.GAME_UNPAUSED.ToString(),
            // restore the volume
            (m) => { ResetVolume(); }
        );
	}

    public void SetVolume(float volume)
    {
        this.musicSource.volume = volume;
    }
    public void ResetVolume()
    {
        this.musicSource.volume = defaultVolume;
    }

    public void ChangeTrack(AudioClip clip)
    {
		// Play starts the new clip from its beginning; DefaultClip lets callers switch back to the
		// starting track.
		musicSource.clip = clip;
		musicSource.Play();
	}

}
