/*
 * At the lowest quality level, index 0, turns off the noise and vignette image effects on this
 * object once at start.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;


public class PerformanceScript : MonoBehaviour
{
    void Start()
    {
        if (QualitySettings.GetQualityLevel() == 0)
        {
            GetComponent<NoiseAndGrain>().enabled = false;
            GetComponent<VignetteAndChromaticAberration>().enabled = false;
        }
    }

    void Update()
    {

    }
}
