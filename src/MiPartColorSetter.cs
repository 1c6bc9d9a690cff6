using UnityEngine;

/// <summary>
/// Colours a shape's body sprite and its glow sprite.
/// </summary>
public class MiPartColorSetter : MonoBehaviour
{
    public SpriteRenderer body;
    public SpriteRenderer glow;

    public void SetColor(Color color)
    {
        body.color = color;
    }

    public void SetGlowColor(Color color)
    {
        glow.color = color;
    }
}
