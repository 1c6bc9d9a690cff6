/*
 * Base for weapons: it keeps a charge, shoot or idle state for subclasses to act on in their own
 * Update, and plays a short recoil kick. A subclass calls Recoil when it fires, and Update then
 * eases the gun back along its local direction from the parent over recoilTime. Owner and type
 * should be set before Start runs, because Start only logs an error when either is missing.
 */
using System;
using UnityEngine;

public abstract class BaseGun : MonoBehaviour, IWeapon
{

    public enum GunStates
    {
        charge,
        shoot,
        idle
    }
    protected GunStates gunState = GunStates.idle;

    public WeaponType type = WeaponType.NULL;

    public GunStates GunState { get { return gunState; } }
    public WeaponType Type { get { return type; } }

    GameObject owner;
    public GameObject Owner { get { return owner; } set { owner = value; } }

    public float recoilDistance = 1f;
    public float recoilTime = 0.2f;

    private float recoilProgress = -1;
    private float originalDist;
    private float recoilDist;

    public virtual void Start()
    {
        if (type == WeaponType.NULL)
        {
            Debug.LogError("Weapon type not set for weapon: " + this.gameObject.name);
        }
        if (owner == null)
        {
            Debug.LogError("Gun owner of gun " + this.name + " isn't set!");
        }

    }

    /// <summary>
    /// These methods only change gunState; any firing happens in a subclass Update that reads the
    /// state.
    /// </summary>
    public virtual void Charge()
    {
        gunState = GunStates.charge;
    }

    public virtual void StartShooting()
    {
        gunState = GunStates.shoot;
    }

    public virtual void StopShooting()
    {
        gunState = GunStates.idle;
    }

    protected virtual void Update()
    {
        RecoilUpdate();
    }

    protected void Recoil()
    {
        // The rest distance is measured only when no recoil is running, so a shot fired mid-recoil
        // does not treat the pushed-back position as the rest distance.
        if (recoilProgress < 0)
        {
            originalDist = transform.localPosition.magnitude;
            recoilDist = originalDist - recoilDistance;
        }
        recoilProgress = recoilTime;
        // The gun jumps straight to the recoil distance, and RecoilUpdate then eases it back from
        // there.
        transform.localPosition = vectorFromDistance(recoilDist);
    }

    private void RecoilUpdate()
    {
        if (recoilProgress >= 0)
        {
            recoilProgress -= Time.deltaTime;
            Vector2 origPos = vectorFromDistance(originalDist);
            Vector2 recoilPos = vectorFromDistance(recoilDist);
            // t = recoilProgress / recoilTime falls from 1 to 0. With rest distance 2,
            // recoilDistance 1 and recoilTime 0.2, the gun sits at distance 1.5 after 0.1 s. Lerp
            // clamps t, so the frame where recoilProgress drops below zero puts the gun back at
            // the rest distance and ends the updates.
            transform.localPosition = new Vector3(Mathf.Lerp(origPos.x, recoilPos.x, recoilProgress / recoilTime),
                                                   Mathf.Lerp(origPos.y, recoilPos.y, recoilProgress / recoilTime), 0);
        }
    }

    private Vector2 vectorFromDistance(float distance)
    {
        // This keeps the current direction of localPosition and changes only its length.
        return transform.localPosition.normalized * distance;
    }

    public bool IsShooting()
    {
        return gunState == GunStates.shoot;
    }

}
