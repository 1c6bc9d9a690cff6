/*
 * Spawns pickups and tracks which pickup instances are current. Pickups appear on a randomized
 * timer at a random screen spot outside a circle around the world origin, and on ENEMY_KILLED at
 * the enemy's position. Each one is a prefab chosen by a weighted roll and parented under the
 * spawner. PickedUpPickup records, per pickup name, the latest collected instance globally and per
 * receiver, and the pickup classes query this so only the newest instance of a kind undoes its
 * effect. DestroyPickupsAndStopSpawner removes spawned pickups and halts both spawn paths until
 * ActivateSpawner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using sdk.messaging.messages;

public class PickupSpawner : MonoBehaviour
{
    private static PickupSpawner instance;

    public GameObject[] pickupPrefabs;
    public bool spawnByTimer = true;
    public bool spawnByEnemies = true;
    public float spawnTime = 5;
    private float nextPickupTime;
    public float dropChance = 0.5f;
    private bool spawnerIsActive = true;

    private IExoShape exoShape;

    /// <summary>
    /// Both maps are keyed by GameObject name, so all instances of one prefab share an entry.
    /// Values are instance IDs, and the inner map is keyed by the receiver's instance ID.
    /// </summary>
    private Dictionary<string, int> mostRecentGlobalPickups;
    private Dictionary<string, Dictionary<int, int>> mostRecentPlayerPickups;

    public static PickupSpawner Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The tracking maps are created here, so PickedUpPickup and the IsMostRecent queries need
        // Start to have run.
        mostRecentGlobalPickups = new Dictionary<string, int>();
        mostRecentPlayerPickups = new Dictionary<string, Dictionary<int, int>>();

        // The delay is spawnTime scaled by a random 0.8 to 1.2, e.g. 4 to 6 seconds for spawnTime
        // 5.
        nextPickupTime = UnityEngine.Random.Range(spawnTime*0.8f, spawnTime*1.2f);
        // MessagingSystem queues registrations, so kill drops begin only after its next Update.
        sdk.messaging.MessagingSystem.Instance.Register(sdk.messaging.MessageType.ENEMY_KILLED.ToString(), EnemyDeathHandler);
        exoShape = (ExoShapes)FindObjectOfType(typeof(ExoShapes));
    }

    void Update()
    {
        if (spawnerIsActive && spawnByTimer)
        {
            // Time.deltaTime is scaled, so the timer runs slower while slow-time lowers
            // Time.timeScale.
            nextPickupTime -= Time.deltaTime;
            if (nextPickupTime < 0)
            {
                SpawnPickupAnywhere();
                nextPickupTime = UnityEngine.Random.Range(spawnTime*0.8f, spawnTime*1.2f);
            }
        }
    }

    public void ActivateSpawner()
    {
        spawnerIsActive = true;
    }

    /// <summary>
    /// Picks a random direction and takes the point at distance exoRadius + 2 along it. Per axis,
    /// it then draws a magnitude between that point's coordinate and the half screen size minus a
    /// margin, keeping the sign. Example: orthoSize 5, aspect 1.6, radius 2 and direction (0.6,
    /// 0.8) give base (2.4, 3.2), x from 2.4 to 7.5 and y from 3.2 to 4. No axis shrinks below the
    /// base, so the result stays at least exoRadius + 2 from the origin.
    /// </summary>
    public Vector2 GetValidSpawnPosition()
    {
        float orthoSize = UnityEngine.Camera.main.orthographicSize;
        float widthSize = orthoSize * UnityEngine.Camera.main.aspect;
        float exoRadius = exoShape.BodyRadius;

        Vector2 insideUnitCircle = UnityEngine.Random.insideUnitCircle.normalized*exoRadius;

        insideUnitCircle += insideUnitCircle.normalized*2;
        if (insideUnitCircle.x < -exoRadius && insideUnitCircle.x > exoRadius)
        {
            insideUnitCircle.x *= exoRadius;
        }

        float sx = Mathf.Sign(insideUnitCircle.x);
        float sy = Mathf.Sign(insideUnitCircle.y);

        float randomX = UnityEngine.Random.Range(Math.Abs(insideUnitCircle.x), widthSize - 0.5f);
        float randomY = UnityEngine.Random.Range(Math.Abs(insideUnitCircle.y), orthoSize - 1f);

        insideUnitCircle.x = randomX*sx;
        insideUnitCircle.y = randomY*sy;

        return insideUnitCircle;
    }

    private void EnemyDeathHandler(sdk.messaging.IMessage m)
    {
        // dropChance is a probability from 0 to 1. At 0.5 about half of kills drop a pickup. A
        // stopped spawner drops none.
        if (spawnerIsActive && dropChance > UnityEngine.Random.Range(0f, 1f))
        {
            // Any other message sent under ENEMY_KILLED would make this cast throw.
            PlayerKilledEnemyMsg enemyDeathMsg = (PlayerKilledEnemyMsg)m;
            Vector2 enemyPosition = enemyDeathMsg.Enemy.transform.position;
            SpawnPickupAt(enemyPosition);
        }
    }

    private void SpawnPickupAnywhere()
    {
        SpawnPickupAt(GetValidSpawnPosition());
    }

    private void SpawnPickupAt(Vector2 pickupPos)
    {
        GameObject newPickup = (GameObject) Instantiate(RollRandomPickup());
        // Parenting under the spawner is what lets DestroyPickupsAndStopSpawner find the pickup
        // among its children.
        newPickup.transform.parent = transform;
        newPickup.transform.position = pickupPos;
    }

    private GameObject RollRandomPickup()
    {
        // calculate sum over all pickups chancesToDrop
        int maxDropChance = 0;
        foreach (GameObject pickupPrefab in pickupPrefabs)
        {
            maxDropChance += pickupPrefab.GetComponent<Pickup>().dropChance;
        }

        // Each prefab's Pickup.dropChance is an integer weight, separate from the spawner's float
        // dropChance. The int overload of Random.Range excludes the maximum. With weights 3 and 1
        // the sum is 4: droll 0 to 2 picks the first prefab and 3 picks the second.
        int droll = UnityEngine.Random.Range(0, maxDropChance);
        foreach (GameObject pickupPrefab in pickupPrefabs)
        {
            int chanceToDrop = pickupPrefab.GetComponent<Pickup>().dropChance;

            if (droll < chanceToDrop) return pickupPrefab;

            droll -= chanceToDrop;
        }

        // Reached when all weights are zero, since Range(0, 0) returns 0. The array must hold at
        // least one prefab.
        return pickupPrefabs[0];
    }

    public void DestroyPickupsAndStopSpawner()
    {
        spawnerIsActive = false;
        // Unity's Destroy takes effect at the end of the frame, so childCount and the child
        // indices stay stable during this loop.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<Pickup>() != null)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Overwrites earlier entries, so the last collected instance of each name becomes the most
    /// recent, both globally and for this receiver.
    /// </summary>
    public void PickedUpPickup(GameObject pickup, GameObject receiver)
    {
        mostRecentGlobalPickups[pickup.name] = pickup.GetInstanceID();
        if (!mostRecentPlayerPickups.ContainsKey(pickup.name))
        {
            mostRecentPlayerPickups.Add(pickup.name, new Dictionary<int, int>());
        }
        mostRecentPlayerPickups[pickup.name][receiver.GetInstanceID()] = pickup.GetInstanceID();
    }

    public bool IsMostRecentGlobalPickup(GameObject pickup)
    {
        if (mostRecentGlobalPickups.ContainsKey(pickup.name)
            && mostRecentGlobalPickups[pickup.name] == pickup.GetInstanceID())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// False when the receiver never collected a pickup of this name, or has collected a newer one
    /// since.
    /// </summary>
    public bool IsMostRecentPlayerPickup(GameObject pickup, GameObject receiver)
    {
        if (mostRecentPlayerPickups.ContainsKey(pickup.name) 
            && mostRecentPlayerPickups[pickup.name].ContainsKey(receiver.GetInstanceID())
            && mostRecentPlayerPickups[pickup.name][receiver.GetInstanceID()] == pickup.GetInstanceID())
        {
            return true;
        }

        return false;
    }
}
