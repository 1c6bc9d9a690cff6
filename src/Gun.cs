/*
 * Fires volleys of pooled bullets while in the shoot state, spaced fireRate seconds apart. Each
 * volley fans beamCount bullets out sideways and in angle, kicks recoil, and sends GunFired to the
 * gun's GameObject for sound handling.
 */
using UnityEngine;

public class Gun : BaseGun {

    public GameObject bulletPrefab;

    public float fireRate = 0.1f;
    public int beamCount = 1;
    public float beamAngle = 0;
    public float beamDistance = 0;

    public Gun() : base()
    {
    }

    private float fireTime;
    override public void StartShooting()
    {
        base.StartShooting();
        // Any value above fireRate makes the first Update fire right away.
        fireTime = 1000;
    }

    private bool m_playerUse = false;
    /// <summary>
    /// This sets shoot for one frame only, because Shoot turns it back to idle, so player input
    /// must call it every frame to keep firing. fireTime is kept between calls, so the fire rate
    /// holds.
    /// </summary>
    public void PlayerKeepsShooting()
    {
        m_playerUse = true;
        gunState = GunStates.shoot;
    }

    protected override void Update()
    {
        base.Update();
        if (gunState == GunStates.shoot)
        {
            Shoot();
        }
    }

    public float maxRotationOffset = 1;
    void Shoot()
    {
        if (m_playerUse)
        {
            gunState = GunStates.idle;
            m_playerUse = false;
        }
        fireTime += Time.deltaTime;
        if (fireTime > fireRate)
        {
            // fireTime is reset to zero rather than reduced by fireRate, so any leftover time is
            // dropped.
            fireTime = 0;
            FireShot();
            SendMessage("GunFired", SendMessageOptions.DontRequireReceiver);
        }
    }

    protected virtual void FireShot()
    {
        Vector3 perpInPlane = new Vector3(-transform.up.y, transform.up.x, 0).normalized;
        // Example: beamCount 3, beamDistance 0.5 and beamAngle 10 give offsets -0.5, 0 and 0.5
        // along the perpendicular and angles -10, 0 and 10 degrees. Each bullet also gets up to
        // maxRotationOffset degrees of random spread.
        Vector3 currentPos = transform.position - (beamCount - 1) * 0.5f * perpInPlane * beamDistance;
        Quaternion rot = transform.rotation * Quaternion.AngleAxis(-(beamCount - 1) * 0.5f * beamAngle, Vector3.forward);
        Quaternion turn = Quaternion.AngleAxis(beamAngle, Vector3.forward);
        for (int i = 0; i < beamCount; ++i)
        {
            Quaternion randomTurn = Quaternion.AngleAxis(Random.Range(-maxRotationOffset, maxRotationOffset), Vector3.forward);
            ShootBullet(currentPos, rot * randomTurn);
            currentPos += perpInPlane * beamDistance;
            rot *= turn;
        }
        Recoil();
    }

    protected void ShootBullet(Vector3 position, Quaternion rotation)
    {
        Bullet bullet = BulletPool.Instance.RequestBullet(bulletPrefab);

        // SetStartState comes first so the move vector is recomputed for the new rotation;
        // Activate then resets the lifetime.
        bullet.SetStartState(position, rotation, Owner);
        bullet.Activate();
    }

}
