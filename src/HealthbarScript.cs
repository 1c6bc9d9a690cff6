/*
 * Draws the boss health bar as a percentage from 0 to 100 by sliding the bar image left from its
 * starting position. setHealth caps values above 100 and resets to 100 on zero or less. Instance
 * is set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthbarScript : MonoBehaviour
{
    private static HealthbarScript instance;

    public Image healthBar;
    public float health = 100f;
    public Vector3 originalPos;

	// Use this for initialization
    void Start()
    {
        this.originalPos = this.GetComponent<RectTransform>().position;
        instance = this;
	}
	
	// Update is called once per frame
    void Update()
    {
        // Moves left by the bar width times the missing fraction: at 75 it shifts a quarter of its
        // width.
        this.healthBar.rectTransform.position = new Vector3(this.originalPos.x - (1f - (health / 100)) * this.healthBar.GetComponent<RectTransform>().sizeDelta.x, this.originalPos.y, this.originalPos.z);
	}

    public static HealthbarScript Instance
    {
        get
        {
            return instance;
    }
    }

    public void setHealth(float newHealth)
    {
        if (newHealth > 100)
        {
            health = 100;
        }
        else if (newHealth <= 0)
        {
            onDeath();
        } else
        {
            health = newHealth;
        }
    }

    public void doDamage(float damage) { setHealth(health - damage); }

    private void onDeath() { health = 100; }
}
