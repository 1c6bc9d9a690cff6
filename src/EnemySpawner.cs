/*
 * Spawns enemy copies near the object named boss on a countdown, up to maxEnemiesAlive at once,
 * and counts live enemies through each spawn's Health.OnDeath.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{

    public GameObject enemy;
    public int maxEnemiesAlive = 75;
    public float mobSpawnSpeed = 2.0f;
    private float mobTime = 2.0f;
    private int numAliveEnemies;
    private float totalElapsedTime = 0.0f;
    private const float INIT_TIME = 2.0f;

    private GameObject boss;

    void Awake()
    {
        boss = GameObject.Find("boss");
        if (boss == null)
        {
            Debug.LogError("boss not found.");
        }
    }
	
    void Update()
    {
        totalElapsedTime += Time.deltaTime;

        // With two players at the start, the interval is 2 − 0.7 = 1.3 seconds. The time term is
        // tiny: after 600 seconds it subtracts only 0.001. The result never goes below 0.2.
        mobSpawnSpeed = INIT_TIME - (PlayerManager.Instance.players.Count * 0.35f) - (totalElapsedTime / 60000f * 0.1f);
        mobSpawnSpeed = (mobSpawnSpeed < 0.2f ? 0.2f : mobSpawnSpeed);
        mobTime -= Time.deltaTime;

        // At the cap, mobTime keeps falling, so a spawn happens on the first frame below the cap.
        if (mobTime < 0.0f && numAliveEnemies < maxEnemiesAlive)
        {
            mobTime = mobSpawnSpeed;

            // The integer Random.Range excludes its maximum, so the offsets are whole numbers from
            // −5 to 4.
            GameObject mob = Object.Instantiate(enemy, boss.transform.position + new Vector3(
                UnityEngine.Random.Range(-5, 5),
                UnityEngine.Random.Range(-5, 5), 0f), Quaternion.identity);

            mob.GetComponent<Health>().OnDeath += OnDeath;
            ++numAliveEnemies;
        }

    }

    private void OnDeath(Health sender)
    {
        --numAliveEnemies;
        // Unsubscribing releases this spawner's handler from the dead enemy's Health.
        sender.OnDeath -= OnDeath;
    }
}
