using UnityEngine;

/// <summary>
/// A ring that grows from a point and fades, drawn by the material of the camera's image effect.
/// The point is a viewport offset from the screen centre, as the callers pass it. A new wave
/// replaces a running one.
/// </summary>
public class ShockWave : MonoBehaviour
{
    private static ShockWave instance;

    public static ShockWave Instance
    {
        get { return instance; }
    }

    public Material material;

    public float bigDuration = 1.2f;
    public float bigMaxRadius = 1.5f;
    public float bigStrength = 0.1f;

    public float smallDuration = 0.5f;
    public float smallMaxRadius = 0.4f;
    public float smallStrength = 0.04f;

    private Vector2 center;
    private float duration;
    private float maxRadius;
    private float strength;
    private float elapsed;
    private bool active;

    void Awake()
    {
        instance = this;
        SetWave(0, 0);
    }

    public void InitiateBigShockWave(Vector2 viewportOffset)
    {
        Initiate(viewportOffset, bigDuration, bigMaxRadius, bigStrength);
    }

    public void InitiateSmallShockWave(Vector2 viewportOffset)
    {
        Initiate(viewportOffset, smallDuration, smallMaxRadius, smallStrength);
    }

    private void Initiate(Vector2 viewportOffset, float duration, float maxRadius, float strength)
    {
        center = viewportOffset;
        this.duration = duration;
        this.maxRadius = maxRadius;
        this.strength = strength;
        elapsed = 0;
        active = true;
        SetWave(0, strength);
    }

    void Update()
    {
        if (!active)
        {
            return;
        }

        elapsed += Time.deltaTime;
        float progress = Mathf.Clamp01(elapsed / duration);
        // The ring grows to maxRadius while its strength falls to zero.
        SetWave(progress * maxRadius, (1 - progress) * strength);
        if (progress >= 1)
        {
            active = false;
        }
    }

    private void SetWave(float radius, float waveStrength)
    {
        if (material == null)
        {
            return;
        }
        material.SetFloat("_CenterX", center.x);
        material.SetFloat("_CenterY", center.y);
        material.SetFloat("_Radius", radius);
        material.SetFloat("_Strength", waveStrength);
    }
}
