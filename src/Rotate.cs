/*
 * Turns the object about z, either continuously at speed degrees per second in a chosen direction,
 * or toward a target angle and then stops.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public enum RotDirection
    {
        /// <summary>
        /// Left and Right act as sign multipliers in Update; None and Angle only select the mode.
        /// </summary>
        Left = 1,
        Right = -1,
        None = 0,
        Angle = 666
    }

    private float speed;
    private float targetAngle;
    private RotDirection curRotDirection;

    public bool IsRotating
    {
        get { return curRotDirection != RotDirection.None; }
    }

    
    public void StartRotating(float speed)
    {
        StartRotating(speed, Helpers.RandomRotDirection());
    }

    public void StartRotating(float speed, RotDirection direction)
    {
        if (speed == 0)
        {
            // A speed of zero is logged but still stored.
            Debug.LogError("Speed mustn't be 0");
        }
        this.speed = speed;
        curRotDirection = direction;
    }
    public void StopRotating()
    {
        curRotDirection = RotDirection.None;
    }

    public void AssumeAngle(float angle, float speed)
    {
        targetAngle = angle;
        this.speed = speed;
        this.curRotDirection = RotDirection.Angle;
    }

    public void RotateTowardsPoint(Vector2 target, float speed)
    {
        Vector2 dir1 = Vector2.up;
        Vector2 dir2 = target - (Vector2) this.transform.position;

        // The target angle is measured from world up toward the target point.
        float angle = Helpers.AngleDifference(dir1, dir2);
        this.AssumeAngle(angle, speed);
    }

    void Update()
    {
        if (curRotDirection == RotDirection.Left || curRotDirection == RotDirection.Right)
        {
            transform.Rotate(0, 0, speed * (int)curRotDirection * Time.deltaTime);
        }
        else if(curRotDirection == RotDirection.Angle)
        {
            // MoveTowardsAngle takes the shortest way around and never steps past the target.
            float newAngle = Mathf.MoveTowardsAngle(transform.eulerAngles.z, targetAngle, speed * Time.deltaTime);
            transform.eulerAngles = new Vector3(0, 0, newAngle);

            float diff = Mathf.Abs(newAngle - targetAngle);
            // Rotation ends once the new angle is within 1 degree of the target.
            if (diff <= 1)
            {
                this.curRotDirection = RotDirection.None;
            }
        }
    }
}
