/*
 * Moves the transform each frame along a stored unit direction at a fixed speed until Stop is
 * called.
 */
using UnityEngine;

public class SimpleMove : MonoBehaviour
{
    private bool isMoving;
    private Vector3 direction;
    private float speed;

    public void Move(float speed, Vector2 direction)
    {
        // Only an exact squared length of 1 skips normalisation. Any other direction, such as (1,
        // 1), is scaled to unit length so the speed is the same on diagonals.
        if (direction.SqrMagnitude() == 1)
        {
            // Normalization is not needed
            this.direction = direction;
        }
        else
        {
            // Normalize so we don't move faster diagonally
            direction.Normalize();
            this.direction = direction;
        }

        this.speed = speed;
        this.isMoving = true;
    }

    public void Stop()
    {
        this.isMoving = false;
    }

    void Update()
    {
        if (isMoving)
        {
            this.transform.position += direction * speed * Time.deltaTime;
        }
    }
}
