using UnityEngine;

/// <summary>
/// Shakes the camera's position by up to amount for duration seconds, then puts it back. Runs in
/// unscaled time, so a shake also ends during slow motion and pause.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private static CameraShake instance;

    public static CameraShake Instance
    {
        get { return instance; }
    }

    private Vector3 originalPosition;
    private float timeLeft;
    private float amount;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A new shake replaces a running one but keeps the position from before the first.
    /// </summary>
    public void Shake(float duration, float amount)
    {
        if (timeLeft <= 0)
        {
            originalPosition = transform.localPosition;
        }
        timeLeft = duration;
        this.amount = amount;
    }

    void Update()
    {
        if (timeLeft <= 0)
        {
            return;
        }

        timeLeft -= Time.unscaledDeltaTime;
        if (timeLeft > 0)
        {
            transform.localPosition = originalPosition + (Vector3)(Random.insideUnitCircle * amount);
        }
        else
        {
            transform.localPosition = originalPosition;
        }
    }
}
