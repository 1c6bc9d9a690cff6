using UnityEngine;

/// <summary>
/// A weapon held by a player, an orbit or a turret. Owner is the object its bullets come from.
/// </summary>
public interface IWeapon
{
    GameObject Owner { get; set; }

    WeaponType Type { get; }

    void StartShooting();

    void StopShooting();

    bool IsShooting();
}
