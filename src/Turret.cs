/*
 * A turret owned by a Boss that flies to a spawn point and then switches at random between idle
 * spinning, spinning while shooting, and aiming at the first player while shooting. Owner must be
 * set before Start, because the weapon is drawn from Owner.weaponPrefabs. State changes begin only
 * after the turret comes within 0.75 units of its start position. The turret dies when a
 * CycleMaster cycle ends or its Health runs out, and it reports sound, score and effects before
 * destroying itself.
 */
using UnityEngine;
using sdk.messaging.messages;
using sdk.messaging;

public class Turret : MonoBehaviour, IHitable {

    public Boss Owner
    {
        get;
        set;
    }

    public float defaultMinRotSpeed = 40;
    public float defaultMaxRotSpeed = 60;

    public float stateChangeTime = 4;
    /// <summary>
    /// stateTime starts at 0, so the first state is chosen on the first frame the turret is close
    /// to its start position.
    /// </summary>
    private float stateTime;

    /// <summary>
    /// The step is proportional to the remaining distance, so the approach slows down. From 4 units
    /// away at a deltaTime of 0.016, the turret moves 0.064 units.
    /// </summary>
    private float startMoveSpeed = 1;

    private Rotate rotation;
    private IWeapon weapon;
    private Health health;

    private Vector2 startPosition;
    private bool closeToStartPos;

    private void Awake()
    {
        rotation = GetComponent<Rotate>();
        health = GetComponent<Health>();
    }

    private void Start()
    {
        health.OnDeath += Health_OnDeath;

        GetAnyWeapon();
        GetStartPosition();

        CycleMaster.CycleEnded += OnCycleEnded;
    }

    private void Update()
    {
        if (closeToStartPos)
        {
            stateTime -= Time.deltaTime;
            if (stateTime <= 0)
            {
                // With stateChangeTime 4, the next change comes after 3.6 to 4.4 seconds.
                stateTime = Random.Range(0.9f, 1.1f) * stateChangeTime;
                state = GetNewState();
                StartState();
            }
        }

        UpdateState();
        MoveToStartPos();
    }

    private void OnDestroy()
    {
        // CycleEnded is static, so the handler must be removed or the event would keep calling a
        // destroyed turret.
        CycleMaster.CycleEnded -= OnCycleEnded;
    }

    private void OnCycleEnded(int cycle)
    {
        health.Kill();
    }

    private State GetNewState()
    {
        int attempts = 0;
        State newState = state;
        // Rerolls until the state differs, giving up after 100 tries and returning whatever was
        // drawn last.
        while (newState == state && attempts < 100)
        {
            // GetValues has 3 entries, so the integer range gives 0 to 2, one per State member in
            // declaration order.
            newState = (State)Random.Range(0, System.Enum.GetValues(typeof(State)).Length);
            ++attempts;
        }
        return newState;
    }

    private void StartState()
    {
        switch (state)
        {
            case State.idle:
                rotation.StartRotating(Random.Range(defaultMinRotSpeed, defaultMaxRotSpeed));
                weapon.StopShooting();
                break;
            case State.rotate:
                rotation.StartRotating(Random.Range(defaultMinRotSpeed, defaultMaxRotSpeed));
                weapon.StartShooting();
                break;
            case State.aim:
                RotateTowardsPlayer();
                weapon.StartShooting();
                break;
        }
    }

    /// <summary>
    /// The cast in GetNewState depends on these members having the values 0, 1 and 2.
    /// </summary>
    enum State
    {
        idle,
        rotate,
        aim
    }

    private State state;

    private void MoveToStartPos()
    {
        Vector2 dir = startPosition - (Vector2)transform.position;
        transform.position += (Vector3)(dir) * Time.deltaTime * startMoveSpeed;

        // Once closeToStartPos is set it stays true, so later drift does not stop state changes.
        if (!closeToStartPos && Vector2.Distance(startPosition, transform.position) < 0.75f)
        {
            closeToStartPos = true;
        }
    }

    private void UpdateState()
    {
        switch (state)
        {
            case State.idle:
                break;
            case State.rotate:
                break;
            case State.aim:
                RotateTowardsPlayer();
                break;
        }
    }

    private void RotateTowardsPlayer()
    {
        // The target is the origin when there are no players or the first entry is null.
        Vector2 target = Vector2.zero;
        if (PlayerManager.Instance.players.Count > 0)
        {
            Health player = PlayerManager.Instance.players[0];
            if (player != null)
            {
                target = player.transform.position;
            }
            else
            {
                GetNewState();
            }
        }

        float speed = defaultMinRotSpeed;
        // Lasers turn at half speed, for example 40 becomes 20.
        if (weapon.Type == WeaponType.LASER)
        {
            speed *= 0.5f;
        }

        rotation.RotateTowardsPoint(target, speed);
    }

    public void GetStartPosition()
    {
        startPosition = PickupSpawner.Instance.GetValidSpawnPosition();
    }

    public void GetAnyWeapon()
    {
        GameObject weaponPrefab = GetRandomWeapon();
        GameObject weaponObject = Instantiate(weaponPrefab);
        // The next line assumes the weapon is a BaseGun and cuts its recoil to 40%.
        weapon = weaponObject.GetComponent<IWeapon>();
        ((BaseGun)weapon).recoilDistance *= 0.4f;
        weapon.Owner = gameObject;
        // An angle of 0 gives the identity rotation, so the gun sits 0.25 units along the turret's
        // local up axis.
        Quaternion rotation = Quaternion.AngleAxis(0, new Vector3(0, 0, 1));
        Vector3 pos = rotation * new Vector3(0, 0.25f, 0);
        pos.z = 0;
        // The parent is set first so that the position and rotation below are relative to the
        // turret.
        weaponObject.transform.parent = transform;
        weaponObject.transform.localPosition = pos;
        weaponObject.transform.localRotation = rotation;
    }

    private GameObject GetRandomWeapon()
    {
        int attempts = 0;
        GameObject weaponPrefab;
        IWeapon weapon;
        do
        {
            // An empty weaponPrefabs list makes this index out of range. If every prefab is a
            // laser, a laser is still returned after 100 draws.
            weaponPrefab = Owner.weaponPrefabs[Random.Range(0, Owner.weaponPrefabs.Count)];
            weapon = weaponPrefab.GetComponent<IWeapon>();
            ++attempts;
        } while (weapon.Type == WeaponType.LASER && attempts < 100);

        return weaponPrefab;
    }

    public void Hit(BulletColor color, float damage, Vector3 bulletPos, GameObject attacker)
    {
        // Any bullet colour damages a turret.
        ParticleManager.Instance().BulletHit(bulletPos, -bulletPos+transform.position);
        health.Hit(damage, attacker);
    }

    private void Health_OnDeath(Health sender)
    {
        GameObject.Find("ExplosionSoundController").SendMessage("TurretDied");
        Score.Instance.ScoreShapeKill();
        ShockWave.Instance.InitiateSmallShockWave((Vector2)(Camera.main.WorldToViewportPoint(transform.position) * -1f + new Vector3(0.5f, 0.5f, 0f)));

        ParticleManager.Instance().ExoDestroyed(transform.position, Color.white);

        // Destroying the object also runs OnDestroy, which removes the CycleEnded handler.
        Destroy(gameObject);
    }
}
