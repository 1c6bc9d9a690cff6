/*
 * Drops asteroids from above the camera view while the moment is active. The spawn row is computed
 * from the main camera's orthographic size, aspect and position, then shuffled. It is recomputed
 * whenever SpawnOrigin is set and at each CycleStarted, so it follows any camera zoom between
 * cycles. Update counts down a random delay and then calls Spawn, which takes the next row
 * position, instantiates a random prefab under a container object and sends it straight down with
 * a random speed and spin. Activate zeroes the countdown, so the first asteroid comes on the next
 * frame.
 */
using fuckyoumoments;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
public class AsteroidRain : AbstractFuckyouMoment
{
    public enum Origin
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public List<GameObject> asteroidPrefabs;

    /// <summary>
    /// Bounds in seconds for the random delay between spawns; the float overload of Random.Range
    /// may return either bound.
    /// </summary>
    public float minCharge = 1.0f;
    public float maxCharge = 3.0f;

    /// <summary>
    /// Bounds for each asteroid's speed, passed to SimpleMove.Move.
    /// </summary>
    public float minAsteroidSpeed = 1.0f;
    public float maxAsteroidSpeed = 2.0f;

    private Origin origin;
    private float waitUntilSpawn;

    private List<Vector2> spawnPositions = new List<Vector2>();
    /// <summary>
    /// Index into the shuffled spawnPositions of the next position to hand out.
    /// </summary>
    private int nextSpawnPos;
    private GameObject asteroidContainer;

    public override FuckyouType Type
    {
        get
        {
            return FuckyouType.AsteroidRain;
        }
    }

    public Origin SpawnOrigin
    {
        get
        {
            return this.origin;
        }
        set
        {
            this.origin = value;

            this.CalculateSpawnPositions();
        }
    }

    public override void Awake()
    {
        this.asteroidContainer = new GameObject("AsteroidContainer");
        // Every spawned asteroid is parented to this one container object; true keeps the
        // container's world position.
        this.asteroidContainer.transform.SetParent(this.transform, true);

        if (this.asteroidPrefabs.Count == 0)
        {
            Debug.LogError("No asteroid prefabs");
        }
    }

    public override void Start()
    {
        // Goes through the property rather than the field, so the first spawn row is computed
        // here.
        this.SpawnOrigin = Origin.Top;

        CycleMaster.CycleStarted += this.OnCycleStarted;
    }


    public override void Update()
    {
        if (this.state == State.Active)
        {
            this.waitUntilSpawn -= Time.deltaTime;
            if (this.waitUntilSpawn <= 0.0f)
            {
                this.waitUntilSpawn = Random.Range(this.minCharge, this.maxCharge);

                this.Spawn();
            }
        }
    }

    /// <summary>
    /// CycleStarted is static, so without this the event keeps a reference to this destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        CycleMaster.CycleStarted -= this.OnCycleStarted;
    }

    private void OnCycleStarted(int cycle)
    {
        this.CalculateSpawnPositions();
    }

    private void CalculateSpawnPositions()
    {
        this.spawnPositions.Clear();

        var camera = Camera.main;

        var viewSize = new Vector2();
        // View height is twice orthographicSize, and width follows from aspect; size 5 and aspect
        // 16/9 give a 10 by about 17.8 view.
        viewSize.y = 2f * camera.orthographicSize;
        viewSize.x = viewSize.y * camera.aspect;

        var startX = Camera.main.transform.position.x;
        var startY = Camera.main.transform.position.y;

        // Positions are added only for the Top origin.
        if (this.origin == Origin.Top)
        {
            startX -= viewSize.x / 2;
            // Starts at the left edge, 1.5 units above the top edge, so asteroids appear outside
            // the view.
            startY += viewSize.y / 2 + 1.5f;

            var numPositions = 10;

            // The bound is inclusive, giving 11 points spaced width/10 apart that cover both
            // edges; with width 17.8 they sit about 1.78 apart.
            for (int i = 0; i <= numPositions; i++)
            {
                var spawnPosition = new Vector2(startX + (i * viewSize.x / numPositions), startY);
                this.spawnPositions.Add(spawnPosition);
            }
        }

        Helpers.Shuffle<Vector2>(this.spawnPositions);
    }

    private Vector2 GetNextSpawnPosition()
    {
        // After the last position the index wraps and the list is reshuffled, so each position is
        // used once per pass.
        var result = this.spawnPositions[this.nextSpawnPos++];

        if (this.nextSpawnPos >= this.spawnPositions.Count)
        {
            this.nextSpawnPos = 0;

            Helpers.Shuffle<Vector2>(this.spawnPositions);
        }

        return result;
    }

    private void Spawn(int numAsteroids = 1)
    {
        for (int i = 0; i < numAsteroids; i++)
        {
            var randomPrefab = this.asteroidPrefabs[Random.Range(0, this.asteroidPrefabs.Count)];

            var spawnPosition = GetNextSpawnPosition();

            // The int overload of Random.Range excludes the max, so the angle about z is 0 to 359
            // degrees.
            var rotation = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward);

            var asteroid = Instantiate(randomPrefab, spawnPosition, rotation) as GameObject;
            asteroid.transform.SetParent(this.asteroidContainer.transform);

            // Prefabs must carry SimpleMove and Rotate, since their methods are called on the
            // results.
            var sm = asteroid.GetComponent<SimpleMove>();

            var speed = Random.Range(this.minAsteroidSpeed, this.maxAsteroidSpeed);

            // Straight down in world space, whatever the rotation.
            var direction = new Vector2(0, -1.0f);

            sm.Move(speed, direction);

            var rotate = asteroid.GetComponent<Rotate>();
            rotate.StartRotating(UnityEngine.Random.Range(10, 90));
        }
    }

    public override void Activate()
    {
        base.Activate();

        this.waitUntilSpawn = 0f;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        foreach (var pos in this.spawnPositions)
        {
            Gizmos.DrawSphere(pos, 1.0f);
        }
    }
}
