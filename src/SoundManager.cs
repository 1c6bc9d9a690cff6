using UnityEngine;

/// <summary>
/// The instance is set in Start, so it is null before any Start runs.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;

    public static SoundManager Instance { get { return instance; } }

    void Start()
    {
        instance = this;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
