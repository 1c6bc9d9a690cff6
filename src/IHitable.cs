using UnityEngine;

/// <summary>
/// Anything a bullet or a collision can hurt. The attacker may be null.
/// </summary>
public interface IHitable
{
    void Hit(BulletColor color, float damage, Vector3 bulletPos, GameObject attacker);
}
