using System;
using UnityEngine;

// Moves the object around the screen
public class Motion : MonoBehaviour
{
    /// <summary>
    /// Steers toward a target velocity and keeps the object inside the main camera's viewport,
    /// shrinking it while it moves fast.
    /// </summary>
    public float maxVelocity = 5.0f;
    public float acceleration = 10.0f;
    public float friction = 20.0f;
    public float screenPadding = 0.01f;
	public float scaleOnMove = 0.7f;

	private Vector2 targetVelocity;
    private Vector2 velocity;
    private Camera edgeCamera;
    private Vector3 originalScale;

	float slowTimeMultiplier = 1f;
	float initialMaxVelocity = 0f;

    public Vector3 OriginalScale { get { return originalScale; } }
    public float InitialMaxVelocity { get { return initialMaxVelocity; } }
	/// <summary>
	/// Slow-time scales the cap on reads only; the setter stores the raw value.
	/// </summary>
	public float MaxVelocity { get { return maxVelocity * slowTimeMultiplier; } set { maxVelocity = value; } }
	public float SlowTimeMultiplier { get { return slowTimeMultiplier; } set { slowTimeMultiplier = value; } }
	public Vector2 Velocity { get { return velocity; } }

    void Start()
    {
        originalScale = transform.localScale;
        initialMaxVelocity = maxVelocity;
    }

    void FixedUpdate()
    {
        // Fetched each step, so a camera change is picked up; with no main camera the viewport
        // conversion below fails.
        edgeCamera = Camera.main;


        // Pick the acceleration to use
        float a;

        // Speeding up uses acceleration and slowing down uses friction, so stopping can be quicker
        // than starting.
        if (targetVelocity.sqrMagnitude > velocity.sqrMagnitude)
        {
            a = acceleration;
        }
        else
        {
            a = friction;
        }

        velocity = Vector2.Lerp(velocity, targetVelocity, Time.deltaTime * a);

        // The ratio compares a squared speed to a plain speed; Lerp clamps it to 1. With
        // MaxVelocity 5, scale reaches its minimum at a speed of about 2.24.
        transform.localScale = new Vector3(
            Mathf.Lerp(originalScale.x, originalScale.x * scaleOnMove, velocity.sqrMagnitude / MaxVelocity),
            Mathf.Lerp(originalScale.y, originalScale.y * scaleOnMove, velocity.sqrMagnitude / MaxVelocity),
            transform.localScale.z);


        // See where we want to go
        Vector2 newPosition = new Vector2(transform.position.x, transform.position.y) + velocity * Time.deltaTime;

        // Make sure we're still on the screen
        // Convert to normalized coordinates
        Vector2 viewPosition = edgeCamera.WorldToViewportPoint(newPosition);

        // Clamp to screen boundaries
        viewPosition.x = Mathf.Clamp(viewPosition.x, screenPadding, 1.0f - screenPadding);
        // A padding of 0.01 keeps the object 1% of the viewport inside each edge.
        viewPosition.y = Mathf.Clamp(viewPosition.y, screenPadding, 1.0f - screenPadding);

        // Convert back to game units
        newPosition = edgeCamera.ViewportToWorldPoint(viewPosition);

        // Move to where we want to go
        transform.position = newPosition;

    }

    private void Aim(Vector2 direction)
    {
        Health health = GetComponent<Health>();
        if (health == null || health.IsAlive)
        {
            // Don't rotate when not moving to prevent snapping around while the joystick
            // placement slowly finds its origin
            if (direction.sqrMagnitude > 0.1f)
            {
                // Make the ship face the direction it's moving
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;
                // The -90 turns the sprite's up axis, instead of its right axis, toward the
                // direction.
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
        }
    }

    private void Move(Vector2 direction)
    {
		targetVelocity = direction * MaxVelocity;
	}
}
