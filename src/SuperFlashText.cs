/*
 * Flashes a UI Text and its Shadow in random colors: every rate seconds of unscaled time it picks
 * new target colors and shadow offset, and each frame it eases the current values toward them.
 * Unscaled time keeps it running while the game is slowed or paused.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SuperFlashText : MonoBehaviour {
    public float rate = 0.05f;
    Text text;
    Shadow textShadow;
    List<Color> colors;
    public bool randomSolid = true;
    public bool randomShadow;

    Color newTextColor;
    Color newShadowColor;
    Vector2 newShadowDistance;

	void Start () {
        // Either component may be absent; the null checks below then skip it.
        textShadow = GetComponent<Shadow>();
        text = GetComponent<Text>();
        colors = new List<Color>();
        colors.Add(Color.green);
        colors.Add(Color.blue);
        colors.Add(Color.magenta);
        colors.Add(Color.cyan);
        colors.Add(Color.yellow);
        colors.Add(Color.black);
        colors.Add(Color.yellow);

    }

    float current;

	void Update () {
        if (current < rate)
        {
            current += Time.unscaledDeltaTime;
        }
        else
        {

            current = 0;
            if (textShadow != null)
            {
                if (randomShadow)
                {
                    newShadowColor = colors[UnityEngine.Random.Range(0,colors.Count-1)];
                    if (randomShadow)
                    {
                        // Integer Range excludes the maximum, so the offset is -8 to 7
                        // horizontally and -2 to 1 vertically.
                        newShadowDistance = new Vector2(UnityEngine.Random.Range(-8, 8), UnityEngine.Random.Range(-2, 2));
                    }
                }
            }
            if (text != null)
            {
                if (randomSolid)
                {
                    newTextColor = colors[UnityEngine.Random.Range(0, colors.Count - 1)];
                }
            }
        }

        if (textShadow != null)
        {
            // Lerp by delta times a factor eases toward the target: at 60 fps the shadow offset
            // closes about 18% of the gap per frame (11/60).
            textShadow.effectDistance = Vector2.Lerp(textShadow.effectDistance, newShadowDistance, Time.unscaledDeltaTime * 11);
            textShadow.effectColor = Color.Lerp(textShadow.effectColor, newShadowColor, Time.unscaledDeltaTime * 7);
        }

        if (randomSolid && text != null)
        {
            text.color = Color.Lerp(text.color, newTextColor, Time.unscaledDeltaTime * 5);
        }
	}


}
