/*
 * Sizes the main camera's render texture and fits the displaying quad to the screen aspect.
 * ResetResolution divides by a quality-based factor and restores anti-aliasing, while
 * SetResolution divides by given values and turns anti-aliasing off. Instance holds the last
 * object to run Awake.
 */
using UnityEngine;

public class SceneRenderer : MonoBehaviour {
    private static SceneRenderer instance;
    public static SceneRenderer Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Sample count that ResetResolution restores.
    /// </summary>
    private int m_antiAliasing = 8;

    private void Awake()
    {
        instance = this;
    }

	void Start () {
        ResetResolution();
	}

    public void SetResolution(int width, int height)
    {
        // Width and height act as divisors of the screen size, so clamping to 1 avoids division by
        // zero; on 1920×1080, SetResolution(4, 4) gives 480×270.
        if (width < 1)
        {
            width = 1;
        }

        if (height < 1)
        {
            height = 1;
        }

        if (Camera.main.targetTexture != null)
        {
            Camera.main.targetTexture.Release();
            // Kept only while the texture is not lowered yet, so a second call keeps the original.
            if (Camera.main.targetTexture.antiAliasing != 1)
            {
                m_antiAliasing = Camera.main.targetTexture.antiAliasing;
            }
            Camera.main.targetTexture.antiAliasing = 1;
            Camera.main.targetTexture.width = Screen.width / width;
            Camera.main.targetTexture.height = Screen.height / height;
        }
    }

    public void ResetResolution()
    {
        if (Camera.main.targetTexture != null)
        {
            // Released first, since a created render texture cannot be resized while allocated.
            Camera.main.targetTexture.Release();
            int qual = GetTextureQuality();
            Camera.main.targetTexture.width = Screen.width / qual;
            Camera.main.targetTexture.height = Screen.height / qual;
            Camera.main.targetTexture.antiAliasing = m_antiAliasing;
        }

        Camera.main.aspect = (float)Screen.width / (float)Screen.height;
        GetComponent<Renderer>().material.SetFloat("_Ratio", Camera.main.aspect);
        transform.localScale = new Vector3(-Camera.main.aspect, 1, 1);
    }

    int GetTextureQuality()
    {
        // Maps texture limit 1, 2, 3 to divisors 2, 4, 8; any other value gives 1, full size.
        int qual = QualitySettings.masterTextureLimit;
        if (qual == 1)
        {
            qual = 2;
        }
        else if (qual == 2)
        {
            qual = 4;
        }
        else if (qual == 3)
        {
            qual = 8;
        }
        else
        {
            qual = 1;
        }
        return qual;
    }
}
