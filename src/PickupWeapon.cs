/*
 * Temporarily replaces the receiver's weapon. On pickup, every child weapon is destroyed and
 * weaponPrefab is mounted in its place, carrying over the old bullet color and shooting state. On
 * time-out, WeaponProvider's base weapon is mounted the same way.
 */
using UnityEngine;

public class PickupWeapon : Pickup
{
    public GameObject weaponPrefab;
    private GameObject createdWeapon;

    protected override void OnPickup(GameObject receiver)
    {
        AssignWeapon(receiver, weaponPrefab);
    }

    protected override void OnTimeOut(GameObject receiver)
    {
        // Unity treats a destroyed object as null. If another pickup has since replaced this
        // weapon, the time-out therefore leaves the newer one in place.
        if (createdWeapon != null)
        {
            AssignWeapon(receiver, WeaponProvider.Instance.baseWeaponPrefab);
        }
    }

    private void AssignWeapon(GameObject receiver, GameObject prefab)
    {
        BulletColor color = BulletColor.NULL;
        bool wasShooting = false;
        foreach (Transform child in receiver.transform)
        {
            IWeapon weaponChild = child.GetComponent<IWeapon>();

            if (weaponChild != null)
            {
                if (weaponChild.IsShooting())
                {
                    wasShooting = true;
                }

                // The color stays BulletColor.NULL when the receiver has no weapon, and with
                // several the last child's color wins. The cast requires every IWeapon child to be
                // a Gun.
                color = ((Gun) weaponChild).bulletPrefab.GetComponent<Bullet>().color;
                Destroy(child.gameObject);
            }
        }

        var newWeapon = (GameObject) Instantiate(prefab);
        createdWeapon = newWeapon;
        Gun g = newWeapon.GetComponent<Gun>();
        // Swaps the prefab's bullet for the variant with the same bullet name in the carried-over
        // color.
        g.bulletPrefab = WeaponProvider.Instance.Bullets[g.bulletPrefab.name][color];
        g.Owner = receiver.gameObject;
        newWeapon.transform.parent = receiver.transform;
        newWeapon.transform.localPosition = Vector3.zero;
        newWeapon.transform.localRotation = Quaternion.identity;

        // Firing resumes only if an old weapon was shooting at the moment of the swap.
        if (wasShooting)
        {
            g.GetComponent<IWeapon>().StartShooting();
        }
    }
}
