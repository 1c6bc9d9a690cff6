/*
 * Spawns copies of enemyPrefab around the object named boss while active, one every spawnInterval
 * seconds. Activate resets the countdown and the count, so the first enemy appears on the next
 * Update and each activation allows a new batch. Stop only clears the active state, and spawned
 * enemies remain.
 */
namespace fuckyoumoments
{
    using UnityEngine;

    public class SwarmSpawn : AbstractFuckyouMoment
    {
        [Tooltip("Maximum number of enemies to spawn")]
        public int maxEnemies = 100;
        public float spawnInterval = 0.1f;
        public GameObject enemyPrefab;

        private float timeTillSpawn = 0;
        private int spawnedEnemies;
        private GameObject boss;

        public override FuckyouType Type
        {
            get
            {
                return FuckyouType.SwarmSpawn;
            }
        }

        public override void Awake()
        {
            // Found by exact name; its position is read at each spawn, so enemies appear around
            // the boss wherever it has moved.
            boss = GameObject.Find("boss");
            if (boss == null)
            {
                Debug.LogError("boss not found.");
            }
        }

        public override void Start()
        {
        }

        public override void Activate()
        {
            base.Activate();

            Reset();
        }

        private void Reset()
        {
            timeTillSpawn = 0;
            spawnedEnemies = 0;
        }

        public override void Stop()
        {
            base.Stop();
        }

        public override void Update()
        {
            if (state != State.Active)
            {
                return;
            }

            // At most maxEnemies enemies spawn, e.g. 100 for the default.
            if (spawnedEnemies >= maxEnemies)
            {
                return;
            }

            timeTillSpawn -= Time.deltaTime;
            if (timeTillSpawn <= 0)
            {
                Spawn();

                // The countdown is reset rather than carried over, so at most one enemy spawns per
                // frame.
                timeTillSpawn = spawnInterval;
                spawnedEnemies++;
            }
        }

        private void Spawn()
        {
            // The int overload of Random.Range excludes 5, so offsets are whole units from -5 to 4
            // on each axis.
            Object.Instantiate(enemyPrefab,
                boss.transform.position + new Vector3(Random.Range(-5, 5), Random.Range(-5, 5), 0),
                Quaternion.identity);
        }
    }
}
