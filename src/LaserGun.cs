using UnityEngine;

/// <summary>
/// Charges for chargingTime after StartShooting, then fires a bullet every fireRate seconds until
/// StopShooting. Sends ShootingStarted and ShootingStopped for the GunSoundController.
/// </summary>
public class LaserGun : BaseGun
{
    public GameObject bulletPrefab;

    public float chargingTime = 1f;
    public float fireRate = 0.05f;

    private float chargeElapsed;
    private float fireTime;

    public override void StartShooting()
    {
        // A laser already charging or firing keeps going.
        if (gunState != GunStates.idle)
        {
            return;
        }
        Charge();
        chargeElapsed = 0;
        // The large start value makes the first shot come in the frame charging ends.
        fireTime = 1000;
        SendMessage("ShootingStarted", SendMessageOptions.DontRequireReceiver);
    }

    public override void StopShooting()
    {
        bool wasShooting = gunState != GunStates.idle;
        base.StopShooting();
        if (wasShooting)
        {
            SendMessage("ShootingStopped", SendMessageOptions.DontRequireReceiver);
        }
    }

    protected override void Update()
    {
        base.Update();
        if (gunState == GunStates.charge)
        {
            chargeElapsed += Time.deltaTime;
            if (chargeElapsed >= chargingTime)
            {
                gunState = GunStates.shoot;
            }
        }
        if (gunState == GunStates.shoot)
        {
            fireTime += Time.deltaTime;
            if (fireTime > fireRate)
            {
                fireTime = 0;
                Bullet bullet = BulletPool.Instance.RequestBullet(bulletPrefab);
                bullet.SetStartState(transform.position, transform.rotation, Owner);
                bullet.Activate();
            }
        }
    }
}
