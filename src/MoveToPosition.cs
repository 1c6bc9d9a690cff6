using UnityEngine;

/// <summary>
/// Moves the object to a world point through its Levitate, which sets the position every frame as
/// its start position plus an offset.
/// </summary>
public class MoveToPosition : MonoBehaviour
{
    public float speed = 2.7f;

    private Levitate levitate;
    private Vector3 origin;

    void Awake()
    {
        levitate = GetComponent<Levitate>();
    }

    void Start()
    {
        // The same start position Levitate records in its Start and adds its offsets to.
        origin = transform.position;
    }

    public void StartMoving(Vector2 position)
    {
        levitate.MoveTo(position.x - origin.x, position.y - origin.y, speed);
    }
}
