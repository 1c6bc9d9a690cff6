/*
 * At start, points the main camera at the assigned render texture and resizes it.
 */
using UnityEngine;

public class RenderTextureFixer : MonoBehaviour {
    public RenderTexture renderTexture;
	
	void Start () {
        Camera.main.targetTexture = renderTexture;
        SceneRenderer.Instance.ResetResolution();
	}
}
