/*
 * Pulses uniformly around the starting x scale at pulseFreq cycles per second, using unscaled time
 * so that time-scale changes do not affect it.
 */
using UnityEngine;

public class Pulsate : MonoBehaviour
{
    public float scaleRange = 0.08f;
    public float pulseFreq = 10;

    float minScale;
    float maxScale;
    float scaleTime;

    void Start()
    {
        // With x = 1 and scaleRange 0.08, the scale swings between 0.96 and 1.04.
        minScale = transform.localScale.x * (1f - scaleRange / 2f);
        maxScale = transform.localScale.x * (1f + scaleRange / 2f);
    }

    void Update()
    {
        scaleTime += Time.unscaledDeltaTime * pulseFreq * 2 * Mathf.PI;

        float scaleFactor = (Mathf.Sin(scaleTime) + 1f) / 2f;
        float newScale = Mathf.Lerp(minScale, maxScale, scaleFactor);
        transform.localScale = new Vector3(newScale, newScale, newScale);
    }
}
