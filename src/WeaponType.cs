/// <summary>
/// NULL means the prefab did not set a type; BaseGun logs it.
/// </summary>
public enum WeaponType
{
    NULL,
    GUN,
    LASER
}
