using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hovers the object around its start position while optionally following a queue of waypoints; the
/// final position is start position plus path offset plus a small sine/cosine drift.
/// </summary>
public class Levitate : MonoBehaviour
{
    float elapsed;
    Vector3 initPos;

    Vector3 delta = new Vector3();

    LinkedList<Waypoint> waypoints;

    Vector3 startPosition = new Vector3();
    Vector3 destination = new Vector3();
    Vector3 current = new Vector3();
    /// <summary>
    /// Lerp fraction from startPosition to destination; grows past 1 if not advanced, which would
    /// overshoot, but the 0.2 s waypoint check usually switches target first.
    /// </summary>
    float t; // Progress scale of current waypoint
    float speed = 2.7f;

    // Waypoint approach distance. (With this we don't have to move to the exact
    // point, thus saving computation time.)
    float wpApproachDst = 0.3f;

    void Start()
    {
        initPos = transform.position;

        waypoints = new LinkedList<Waypoint>();
    }

    /// <summary>
    /// A speed of zero or less keeps the previous speed. Restarting from the current offset with t
    /// at 0 avoids a jump when the destination changes mid-move.
    /// </summary>
    public void MoveTo(float x, float y, float speed)
    {
        destination.x = x;
        destination.y = y;

        if (speed > 0)
        {
            this.speed = speed;
        }

        startPosition = current;
        t = 0f;
    }

    public void AddWaypoint(float x, float y, float speed = 0f)
    {
        waypoints.AddLast(new Waypoint(x, y, speed));
    }

    // Adds 32 waypoints to a circle with the specified center and radius.
    public void AddCircle(float x, float y, float radius, float speed = 0f)
    {
        // With radius 1, neighbouring waypoints are about 0.196 units apart, under the 0.3
        // approach distance, so consecutive points can count as reached almost at once.
        int numWaypoints = 32;

        for (int i = 0; i < numWaypoints; ++i)
        {
            float step = (float)i / (float)numWaypoints; // 0 <= t < 1 linear step
            float t = step * Mathf.PI * 2; // 0 <= rot < 2PI

            float wpX = x + radius * Mathf.Cos(t);
            float wpY = y + radius * Mathf.Sin(t);
            AddWaypoint(wpX, wpY, speed);
        }
    }

    public void StartPatrol(float speed)
    {

        // Without waypoints nothing starts, so no repeating check runs on an empty queue.
        if (waypoints.Count > 0)
        {
            this.speed = speed;

            NextWaypoint();

            // Check every 0.2 seconds whether the next waypoint has been reached.
            InvokeRepeating("CheckWayPointReached", 0.2f, 0.2f);
        }
    }

    public void StartPatrol()
    {
        StartPatrol(speed);
    }

    // Remove waypoints and stop patrolling
    public void ResetMovement()
    {
        waypoints.Clear();
        CancelInvoke();
        // Moves back toward offset (0,0), which is the initial position, because current is added
        // to initPos.
        MoveTo(0f, 0f, speed);
    }

    void NextWaypoint()
    {
        if (waypoints.Count > 0)
        {
            Waypoint next = waypoints.First.Value;
            waypoints.RemoveFirst();

            MoveTo(next.point.x, next.point.y, next.speed);
        }
        else
        {
            // Running out of waypoints stops the patrol and returns to the start position.
            ResetMovement();
        }
    }

    // Checks whether a waypoint has been reached and if so, moves
    // to the next waypoint.
    void CheckWayPointReached()
    {
        // Squared distances avoid a square root; 0.3 squared is 0.09.
        if ((current - destination).sqrMagnitude < (wpApproachDst * wpApproachDst))
        {
            NextWaypoint();
        }
    }

    void MoveToWaypoint()
    {
        // Move the object\s transform towards its target
        float distanceToGo = Vector3.Distance(startPosition, destination);

        // Zero distance would divide by zero, so an already reached destination is skipped.
        if (distanceToGo > 0)
        {
            // Dividing by the distance makes speed a units-per-second rate, not a
            // fraction-per-second rate.
            t += Time.deltaTime * speed / distanceToGo;

            current = Vector3.Lerp(startPosition, destination, t);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            ResetMovement();
        }

        MoveToWaypoint();

        elapsed += Time.deltaTime;
        delta.y = Mathf.Sin(elapsed);
        delta.x = Mathf.Cos(elapsed * 1.6f);
        // The drift is divided by 4, so it stays within ±0.25 units on each axis.
        transform.position = initPos + current + delta / 4f;
    }

    private class Waypoint
    {
        public Vector2 point = new Vector2();
        public float speed;

        public Waypoint(float x, float y, float speed)
        {
            point.x = x;
            point.y = y;
            this.speed = speed;
        }
    }

}
