/*
 * Moves the boss around while active. Activate stores the boss position, sends the boss to a
 * random point and starts a coroutine that picks a new point every 5 to 11 seconds. Stop sends the
 * boss back to the stored position and stops the coroutine.
 */
namespace fuckyoumoments
{
    using System.Collections;
    using UnityEngine;

    public class RoamingBossFuck : AbstractFuckyouMoment
    {
        private MoveToPosition m_bossMover;
        private Levitate m_bossLevitate;
        private Vector2 m_initPosition;

        public override FuckyouType Type
        {
            get
            {
                return FuckyouType.RoamingBoss;
            }
        }

        public override void Awake()
        {
        }

        public override void Start()
        {
            Boss boss = GameObject.FindObjectOfType<Boss>();

            m_bossMover = boss.GetComponent<MoveToPosition>();
        }

        public override void Update()
        {
        }

        public override void Activate()
        {
            base.Activate();

            m_initPosition = m_bossMover.transform.position;

            m_bossMover.StartMoving(GetRandomPosition());

            StartCoroutine(ProduceRandomPositions());
        }

        public override void Stop()
        {
            base.Stop();

            m_bossMover.StartMoving(m_initPosition);

            this.StopAllCoroutines();
        }

        private IEnumerator ProduceRandomPositions()
        {
            while (state == State.Active)
            {
                // The wait comes before each move, since Activate already made the first one.
                yield return new WaitForSeconds(Random.Range(5f, 11f));

                m_bossMover.StartMoving(GetRandomPosition());
            }
        }

        private Vector2 GetRandomPosition()
        {
            // Points from PickupSpawner are pulled toward the origin, halving x and quartering y:
            // (8, 4) becomes (4, 1).
            var position = PickupSpawner.Instance.GetValidSpawnPosition();

            position.x = position.x * 0.5f;
            position.y = position.y * 0.25f;

            return position;
        }
    }
}
