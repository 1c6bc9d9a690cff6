/*
 * Picks a random bullet color on start and tints the sprite to match. Needs ColorMatcher to have
 * woken first.
 */
using UnityEngine;

public class PickupColor : Pickup
{
	private BulletColor bulletColor;

	void Start()
	{
		bulletColor = Bullet.GetRandomBulletColor();
		GetComponent<SpriteRenderer>().color = ColorMatcher.Instance.GetColor(bulletColor);
	}

	protected override void OnPickup (GameObject receiver)
	{
		AssignColor(receiver);
	}

	protected override void OnTimeOut (GameObject receiver)
	{
		// Intentionally left blank
	}

	private void AssignColor(GameObject receiver)
	{
		Gun gun = receiver.GetComponentInChildren<Gun>();
		// Swaps in the same-named bullet in this color; generated copies keep their prefab's name.
		gun.bulletPrefab = WeaponProvider.Instance.Bullets[gun.bulletPrefab.name][bulletColor];
	}

}
