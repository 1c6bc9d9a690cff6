using UnityEngine;

/// <summary>
/// The menu music and the select and confirm sounds. It survives scene loads until CycleMaster
/// destroys it when a game starts.
/// </summary>
public class MenuSounds : MonoBehaviour
{
    public AudioClip selectSound;
    public AudioClip confirmSound;

    private AudioSource audioSource;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        // The source's clip is the music.
        if (audioSource != null && audioSource.clip != null && !audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    public void Select()
    {
        PlaySound(selectSound);
    }

    public void Confirm()
    {
        PlaySound(confirmSound);
    }

    private void PlaySound(AudioClip clip)
    {
        // One-shots play over the music without stopping it.
        if (audioSource != null && clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
