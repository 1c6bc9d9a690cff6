/*
 * Lets this object revive one dead friend within revivalRange per call to StartReviving. Start
 * caches the Health and Revivable of every object tagged as a friend in two arrays with matching
 * indices, and PrepareForGame rebuilds them.
 */
using UnityEngine;

public class Revivor : MonoBehaviour {
    // the friends this revivor can revive
    private Health[] friendHealths;
    private Revivable[] friendRevivable;
    public float revivalRange = 1f;
    private float sqrRevivalRange;

	// Use this for initialization
	void Start () {
        var friends = GameObject.FindGameObjectsWithTag(Constants.TAG_FRIEND);
        this.friendHealths = new Health[friends.Length];
        this.friendRevivable = new Revivable[friends.Length];
        for (int i = 0; i < friends.Length; ++i)
        {
            this.friendHealths[i] = friends[i].GetComponent<Health>();
            this.friendRevivable[i] = friends[i].GetComponent<Revivable>();
        }
        // Squared once so StartReviving can compare squared distances without a square root; for
        // example, a range of 2 becomes 4.
        this.sqrRevivalRange = revivalRange * revivalRange;
	}

    // The lobby sends this once every player has joined, so each revivor knows all its friends.
    void PrepareForGame()
    {
        Start();
    }
	
    public void StartReviving()
    {
        for (int i = 0; i < friendHealths.Length; ++i)
        {
            Health friend = this.friendHealths[i];
            Revivable revivable = this.friendRevivable[i];
            // Only the first dead friend strictly inside the range is given a revival action, and
            // then the loop stops.
            if(friend && !friend.IsAlive)
            {
                float sqrDist = (friend.transform.position - transform.position).sqrMagnitude;
                if (sqrDist < sqrRevivalRange)
                {
                    revivable.Revive();
                    break;
                }              
            }
        }
    }
}
