/*
 * Keeps a float hit-point count and raises events for the objects that react to it. Hit first
 * passes damage through an attached Shield, subtracts what remains, records the attacker and
 * raises OnHit, then OnDeath at zero or below. Kill sets cur to 0 and raises OnDeath directly.
 * Heals are capped at max and reported through OnHeal.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public delegate void HealthHitDelegate(Health sender, float dmg);
    public delegate void HealthDelegate(Health sender);
    public event HealthHitDelegate OnHit;
    public event HealthDelegate OnDeath;
    public event HealthHitDelegate OnHeal;

    private Shield shield;

    public float max;
    GameObject lastAttacker;
    public GameObject LastAttacker { get { return lastAttacker; } }

    public float cur;

    public bool IsAlive { get { return cur > 0; } }

    void Start()
    {
        // Fills cur to max, so max set in the inspector is the starting value.
        Revive();
        shield = GetComponent<Shield>();
    }
    public void Kill()
    {
        cur = 0;
        if (OnDeath != null) { OnDeath(this); }
    }
    public void Hit(float dmg, GameObject attacker)
    {
        if (shield != null)
        {
            dmg = shield.DrainShield(dmg);
            // Damage fully absorbed by the shield ends the hit with no event and no change to cur.
            if (dmg <= 0)
                return;
        }
        cur -= dmg;
        if (attacker == null)
            Debug.LogWarning("attacker is null");
        lastAttacker = attacker;
        if (OnHit != null) { OnHit(this, dmg); }
        if (cur <= 0)
        { Die(); }
    }
    public void Die()
    {
        if(OnDeath != null){ OnDeath(this); }
    }
    public void AddHealthPoints(int hp)
    {
        cur += hp;
        if(cur > max){
            cur = max;
        }
        if (OnHeal != null) { OnHeal(this, hp); }
    }
    public void Revive()
    {
        cur = max;
        if (OnHeal != null) { OnHeal(this, max); }
    }
   
}
