/*
 * Animates a loading Text by appending a dot every 0.33 seconds, up to three dots, then clearing
 * it and starting again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingTextDots : MonoBehaviour
{
    private Text text;
    private float rate = 0.33f;
    private float currTime;
    private int dots = 3;
    private int currDots;

	// Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
        if (currTime < rate)
        {
            currTime += Time.deltaTime;
        }
        else
        {
            currDots++;
            // On the fourth step currDots exceeds dots, so the whole text empties and the count
            // restarts at zero.
            if (dots >= currDots)
            {
                text.text += ".";
            }
            else
            {
                currDots = 0;
                text.text = string.Empty;
            }
            currTime = 0;
        }
	}
}
