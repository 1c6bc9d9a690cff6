/*
 * Steers an enemy toward the nearest player each frame and trades the enemy for one hit on
 * contact. The static players list is shared by every Mob and rebuilt from all Revivor objects
 * whenever any Mob starts. A death with a known attacker sends a kill message and scores the kill
 * before the object is destroyed.
 */
using UnityEngine;
using sdk.messaging;
using sdk.messaging.messages;
using System.Collections.Generic;

public class Mob : MonoBehaviour 
{
    public int damage = 1;
    private Motion motion;

    static List<GameObject> players = new List<GameObject>();

	void Start ()
    {
        motion = GetComponent<Motion>();

        // Because the list is shared, each new spawn also refreshes the targets of every existing
        // Mob.
        players.Clear();
        foreach (Revivor player in FindObjectsOfType<Revivor>())
        {
            players.Add(player.gameObject);
        }

        GetComponent<Health>().OnDeath += (sender) =>
        {
            if (sender.LastAttacker != null)
            {
                Health attacker = sender.LastAttacker.GetComponent<Health>();
                MessagingSystem.Instance.SendMsgImmediately(
                    MessageType.ENEMY_KILLED.ToString(), 
                    new PlayerKilledEnemyMsg(attacker, sender)
                );
                Score.Instance.ScoreMobKill();
            }
            Destroy(gameObject);
        };
	}
		
	private Vector2 NearestPlayerDirection()
	{
		Vector3 direction = Vector3.zero;
		float length = float.MaxValue;
		foreach (GameObject plyr in players)
		{
			// A destroyed player object tests false and is skipped.
			if (!plyr)
				continue;

			Vector3 dir = plyr.transform.position - transform.position;
			float len = dir.sqrMagnitude;
			if (len < length) 
			{
				length = len;
				direction = dir;
			}
		}

		// With no live player, direction stays zero and so does its normalized form, so the mob
		// stands still.
		return direction.normalized;
	}
		
	private void OnTriggerEnter2D(Collider2D other) {
        // Player bullets hitting the mob's trigger are ignored here.
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerBullet")) { return; }
		
		IHitable h = other.GetComponent<IHitable>();
		if (h == null) {
			Debug.LogWarning ("No hittable found on mob.");
			return;
		}
		
		// The mob hits once with no colour for its damage and then destroys itself.
		h.Hit (BulletColor.NULL, damage, transform.position, gameObject);
		Destroy (gameObject);
	}
		
	// Update is called once per frame
	void Update () 
    {
        Vector2 direction = NearestPlayerDirection();
        SendMessage("Move", direction);
        SendMessage("Aim", direction);
	}
}
