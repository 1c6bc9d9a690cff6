/*
 * Absorbs damage before Health applies it, and shows the [Shield] child sprite white while shield
 * value remains and transparent otherwise.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{

    SpriteRenderer shieldRenderer;
    float shieldValue;
    Color transparent;

	// Use this for initialization
	void Start () 
    {
        shieldRenderer = this.gameObject.transform.FindChild("[Shield]").GetComponent<SpriteRenderer>();
        transparent = new Color(0, 0, 0, 0);
    }

    public void ArmShield(float value)
    {
        shieldValue = value;
    }

    public float DrainShield(float damage)
    {
        if (shieldValue <= 0)
            return damage;

        // Returns the damage left after the shield: a shield of 5 returns 3 against 8; against 2
        // it returns -3, which Health treats as fully absorbed, and keeps 3.
        float remainder = damage - shieldValue;
        shieldValue -= damage;

        return remainder;
    }

    // Update is called once per frame
    void Update () 
    {
        if (shieldValue > 0)
        {
            shieldRenderer.color = Color.white;
        }
        else
        {
            shieldRenderer.color = transparent;
        }
	}
}
