// Stands in for the Standard Assets image effects (UnityStandardAssets.ImageEffects), a plain
// stand-in: camera behaviours that hold the numbers the game sets and render nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Fisheye : MonoBehaviour
    {
        public float strengthY = 0.05f;
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float axialAberration = 0.5f;
        public float blur;
    }

    public class Grayscale : MonoBehaviour
    {
    }

    public class NoiseAndGrain : MonoBehaviour
    {
    }
}
