/*
 * Blinks a UI Text by toggling it on and off while doBlinking is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkingText : MonoBehaviour {
    public float rate = 0.5f;
    public bool doBlinking;
    public bool isStandalone;
    private Text text;
    private float current;
	// Use this for initialization
	public void Start () {
        text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        if (doBlinking)
        {
            Blink();
        }
	}

    public void DeactivateRenderer()
    {
        // Hides the text, but while doBlinking stays set the next toggle shows it again.
        text.enabled = false;
    }

    private void Blink()
    {
        if (doBlinking)
        {
            if (current < rate)
            {
                current += Time.deltaTime;
            }
            else
            {
                current = 0;
                // Once current reaches rate, it resets and visibility flips, so rate 0.5 flips the
                // text about every half second.
                text.enabled = !text.enabled;
            }
        }
    }
}
