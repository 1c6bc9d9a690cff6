/*
 * Reuses bullet objects per prefab instead of instantiating one per shot. Instance creates the
 * pool object on first access. RequestBullet registers a prefab by its instance ID and returns
 * either a parked bullet, reactivated, or a new one. Bullet.Deactivate hands a bullet back through
 * BulletDied, which disables it and parks it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BulletPool : MonoBehaviour {

    static BulletPool instance = null;
    public static BulletPool Instance {
        get {
            if (instance == null)
            {
                GameObject o = new GameObject();
                o.name = "BulletPool";
                instance = o.AddComponent<BulletPool>();
            }
            return instance; 
        }
    }

    //flyweight
    private Dictionary<int, GameObject> bulletPrefabs;

    /// <summary>
    /// Stacks of inactive bullets, one per prefab ID; a bullet sits in its stack only while it is
    /// disabled.
    /// </summary>
    private Dictionary<int, Stack<Bullet>> bullets;
    private Dictionary<int, Stack<Bullet>> bulletsDead;

    int maxBullets;

    void Awake ()
    {
        // AddComponent in Instance runs Awake at once, so these dictionaries exist before the
        // first request.
        bulletPrefabs = new Dictionary<int, GameObject>();
        bullets = new Dictionary<int, Stack<Bullet>>();
    }

    public Bullet RequestBullet(GameObject bulletPrefab)
    {
        int id = bulletPrefab.GetInstanceID();

        if (!bullets.ContainsKey(id))
        {
            // The first request for a prefab registers it; later requests with the same prefab
            // reuse its stack.
            bulletPrefabs.Add(id, bulletPrefab);
            bullets[id] = new Stack<Bullet>();
        }

        Bullet b = GetFreeBullet(id);

        return b;

    }

    Bullet GetFreeBullet(int bulletId)
    {
        Stack<Bullet> stack = bullets[bulletId];

        if (stack.Count > 0)
        {
            Bullet b = stack.Pop();
            b.gameObject.SetActive(true);
            return b;
        }
        return AddBulletToPool(bulletId);
    }

    public void BulletDied(Bullet bullet)
    {
        bullet.gameObject.SetActive(false);
        // Only bullets made by AddBulletToPool carry a registered PrefabId. Any other bullet has
        // -1, which has no stack.
        bullets[bullet.PrefabId].Push(bullet);
    }

    Bullet AddBulletToPool(int bulletId)
    {
        GameObject bullet = Instantiate(bulletPrefabs[bulletId], transform.position, transform.rotation) as GameObject;
        // New bullets are parented under the pool object.
        bullet.transform.parent = transform;
        Bullet b = bullet.GetComponent<Bullet>();
        b.PrefabId = bulletId;
        return b;
    }

}
