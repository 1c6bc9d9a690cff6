using UnityEngine;
using System.Collections.Generic;

public class WeaponProvider : MonoBehaviour
{
	// Singleton
	private static WeaponProvider instance;
	public static WeaponProvider Instance { get { return instance; } }

	public GameObject baseWeaponPrefab;
	public GameObject[] bulletPrefabs;

	/** 
		The dictionary bullet !
		<prefab name, <color, bullet prefab>>
	*/
	private Dictionary<string, Dictionary<BulletColor, GameObject>> bullets;

	void Awake()
	{
		// Only the first instance survives. Later copies, such as from reloading a scene, disable
		// themselves.
		if (instance != null)
		{
			gameObject.SetActive(false);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start ()
	{
		// Bullet variants exist only after this Start, so GetBaseWeaponInstance must not be called
		// before it.
		GenerateAllBulletPrefabs();
	}

	/// <summary>
	/// Assigns the random wpn to player.
	/// The player should be equipped with an Revivor
	/// </summary>
	/// <param name="player">Player.</param>
	public static void AssignRandomWpnToPlayer(GameObject player)
	{
		GameObject wpn = Instance.GetBaseWeaponInstance();
		wpn.GetComponent<IWeapon>().Owner = player;

		wpn.transform.parent = player.transform;
		wpn.transform.localPosition = Vector3.zero;
		wpn.transform.localRotation = Quaternion.identity;
		
		wpn.transform.SendMessage("PickedUp", SendMessageOptions.DontRequireReceiver);
	}

	public static void DisarmPlayer(GameObject player)
	{
		// Only direct children on the Pickup layer are destroyed; deeper descendants are not
		// visited.
		foreach (Transform trans in player.transform)
		{
			if (trans.gameObject.layer == LayerMask.NameToLayer("Pickup"))
			{
				Destroy(trans.gameObject);
			}
		}
	}

	/// <summary>
	/// Gets the base weapon instance, assigned with a random bullet.
	/// </summary>
	/// <returns>The base weapon instance.</returns>
	public GameObject GetBaseWeaponInstance() {
		GameObject wpn = Instantiate(baseWeaponPrefab);
		Gun wpnComp = wpn.GetComponent<Gun>();

		// assign a bullet prefab
		wpnComp.bulletPrefab = bullets[wpnComp.bulletPrefab.name][Bullet.GetRandomBulletColor()];

		return wpn;
	}

	/// <summary>
	/// 
	/// Generates all bullet prefabs and stores them in <see cref="bullets"/>
	/// </summary>
	void GenerateAllBulletPrefabs()
	{
		bullets = new Dictionary<string, Dictionary<BulletColor, GameObject>> ();
		foreach (GameObject prefab in bulletPrefabs)
		{
			string prefabName = prefab.name;

			// Duplicate names in bulletPrefabs are built once; later entries are ignored.
			if (!bullets.ContainsKey(prefabName))
			{
				Dictionary<BulletColor, GameObject> instances = new Dictionary<BulletColor, GameObject>();

				// Builds one copy for each enum value from 1 to 4.
				for (int i = 1; i < 5; i++)
				{
					// Copies sit far off screen at (-1000, -1000) as templates and are marked not
					// alive from the start.
					GameObject instance = Instantiate(prefab, new Vector3(-1000f, -1000f, 0f), Quaternion.identity) as GameObject;
					// Drops the "(Clone)" suffix Unity adds, so guns using these copies still find
					// their key on the next lookup.
					instance.name = prefab.name;
					instance.GetComponent<Bullet>().color = (BulletColor)i;
					instance.GetComponent<Bullet>().RefreshColor();
					instance.GetComponent<Bullet>().AliveFromTheStart = false;
					// Parented here so they persist with this object across scene loads.
					instance.transform.parent = transform;

					instances.Add((BulletColor)i, instance);
				}

				bullets.Add(prefabName, instances);
			}
		}
	}

	public Dictionary<string, Dictionary<BulletColor, GameObject>> Bullets
	{
		get { return bullets;}
	}
}
