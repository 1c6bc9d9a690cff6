/*
 * Base for collectibles touched by an object with a Revivor. On pickup it notifies the spawner,
 * hides itself and runs the subclass effect. It is then destroyed at once, or kept until
 * effectDuration ends and OnTimeOut runs. Pickups not collected disappear after twelve seconds.
 */
using UnityEngine;

public abstract class Pickup : MonoBehaviour
{
	public bool effectIsTemporary;
	public float effectDuration;

	public int dropChance = 1;
	private float lifeTime = 12;

	private bool activated;
	public bool Activated
	{
		get { return activated;}
	}
		 
	void OnTriggerEnter2D(Collider2D coll)
	{
		// Ignores repeat triggers once activated, and ignores anything without a Revivor.
		if (activated || coll.gameObject.GetComponent<Revivor>() == null)
			return;

        // Kept so that OnTimeOut later receives the same object.
        receiver = coll.gameObject;
        HandePickup(receiver);
        receiver.SendMessage("PickedUp", SendMessageOptions.DontRequireReceiver);

	}

	private void HandePickup(GameObject receiver)
	{
        PickupSpawner.Instance.PickedUpPickup(this.gameObject, receiver);
		activated = true;
		this.GetComponent<Collider2D>().enabled = false;	// be sure of that
		this.GetComponent<SpriteRenderer>().enabled = false;	// be sure of that

		OnPickup(receiver);

		if(!effectIsTemporary)
		{
			Destroy(gameObject);
		}
	}

    protected abstract void OnPickup(GameObject receiver);
	protected abstract void OnTimeOut(GameObject receiver);
    
    private GameObject receiver = null;

	public virtual void Update()
	{
		if (activated)
		{
			effectDuration -= Time.deltaTime;
			if (effectDuration < 0)
			{
                OnTimeOut(receiver);
				Destroy(gameObject);
			}
		}
		else
		{
			lifeTime -= Time.deltaTime;
			if (lifeTime < 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
