/*
 * Holds the main camera as a singleton set in Awake. On GAME_PAUSED it turns the vignette blur to
 * 1, and on GAME_UNPAUSED it turns the blur back to 0.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using sdk.messaging;
using sdk.messaging.messages;

public class MainCamera : MonoBehaviour
{
    private static MainCamera instance;

    private VignetteAndChromaticAberration vignette;

    private Camera camera;

    public static MainCamera Instance
    {
        get
        {
            return instance;
        }
    }

    public Camera Camera
    {
        get
        {
            return camera;
        }

        set
        {
            camera = value;
        }
    }

    public void BlurImage(float value)
    {
        vignette.blur = value;
    }

    void Awake()
    {
        instance = this;
        // Taken in Awake, so other scripts can read Camera from their Start.
        camera = GetComponent<Camera>();
    }

    void Start()
    {
        // The vignette is fetched in Start, so BlurImage works only after Start has run.
        vignette = GetComponent<VignetteAndChromaticAberration>();

        MessagingSystem.Instance.Register(MessageType.GAME_PAUSED.ToString(), (IMessage m) =>
        {
            BlurImage(1.0f);
        });
        MessagingSystem.Instance.Register(MessageType.GAME_UNPAUSED.ToString(), (IMessage m) =>
        {
            // Goes through Instance, which is this object as long as only one MainCamera exists.
            Instance.BlurImage(0f);
        });
    }
}
