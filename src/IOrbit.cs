using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ring of weapons around the boss that the states turn, aim and fire.
/// </summary>
public interface IOrbit
{
    List<IWeapon> Weapons { get; }

    GameObject GameObject { get; }

    Orbit.State CurState { get; }

    bool IsRotating { get; }

    void StartRotating(float speed, Rotate.RotDirection dir);

    void StopRotating();

    void AssumeAngle(float angle, float speed);

    void SetIdle();

    void SetOff();

    void SetActive();

    void StartShootingAllWeapons();

    void StopShootingAllWeapons();
}
