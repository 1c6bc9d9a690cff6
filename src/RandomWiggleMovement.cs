/*
 * Every updateRate seconds picks a random value in [-0.1, 0.1]. Each frame it eases localPosition
 * and localScale toward offsets from their starting values in proportion to that value.
 */
using UnityEngine;

public class RandomWiggleMovement : MonoBehaviour
{
    public float scaleStrength = 0.5f;
    public float scaleSpeed = 5f;
    public float movementDistance = 0.5f;
    public float movementSpeed = 7f;

    private float updateRate = 0.1f;

    private Vector2 originalPos;
    private Vector2 originalScale;
    private SpriteRenderer spriteRenderer;

    private float current;
    private float rand;

    void Awake()
    {
        this.spriteRenderer = GetComponent<SpriteRenderer>();

    }

    void Start()
    {
        this.originalPos = transform.localPosition;
        this.originalScale = transform.localScale;
    }

    public void SetColor(Color color)
    {
        this.spriteRenderer.color = color;
    }

    private void RandomScale(float rand)
    {
        // Lerping by deltaTime times the speed eases toward the target instead of snapping to it.
        transform.localScale = Vector3.Lerp(transform.localScale,
            new Vector3(originalScale.x + rand * scaleStrength * originalScale.x, originalScale.y + rand * scaleStrength * originalScale.y),
            Time.deltaTime * scaleSpeed);
    }

    private void RandomMovement(float rand)
    {
        // The same random value drives both axes, and the offset is scaled by the original scale.
        // With rand 0.1, movementDistance 0.5 and scale 1, the target offset is 0.05 in x and 0.05
        // in y.
        transform.localPosition =
            Vector3.Lerp(transform.localPosition,
                new Vector3(originalPos.x + rand * movementDistance * originalScale.x, originalPos.y + rand * movementDistance * originalScale.y, 0),
                Time.deltaTime * movementSpeed);
    }

    void Update()
    {
        // Time accumulates until it passes updateRate, and then a new random value is drawn.
        if (this.current < this.updateRate)
        {
            this.current += Time.deltaTime;
        } else
        {
            this.rand = Random.Range(-0.1f, 0.1f);
            this.current = 0;
        }

        RandomMovement(rand);
        RandomScale(rand);

    }
}
