using UnityEngine;

public class PickupShield : Pickup 
{
	public float shieldValue = 1f;

	protected override void OnPickup (GameObject receiver)
	{
		// Receivers without a Shield get no effect, but the pickup is still used up.
		Shield shield = receiver.GetComponent<Shield>();
		if (shield != null)
		{
			shield.ArmShield(shieldValue);
		}
	}

	protected override void OnTimeOut (GameObject receiver)
	{
		// This is actually intentionally left blank. Think about it :)
	}
}
