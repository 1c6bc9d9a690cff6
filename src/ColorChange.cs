/*
 * Cycles a sprite's color through three BulletColor values, blending from one to the next. Start
 * fetches the renderer and the first color pair. Update advances progress, and when progress
 * reaches 1 it moves on to the next pair.
 */
using UnityEngine;

public class ColorChange : MonoBehaviour {

	float progress = 0;

	SpriteRenderer renderer;

	int colorIndex = 0;

	Color prevColor;
	Color nextColor;

	/// <summary>
	/// Progress gains changeSpeed per second, so each blend takes about a third of a second.
	/// </summary>
	float changeSpeed = 3f;

	// Use this for initialization
	void Start ()
	{
		renderer = gameObject.GetComponent<SpriteRenderer>();

		NextColor();
	}

	private void NextColor()
	{
		// The index is offset by one, so indices 0 to 2 give enum values 1 to 3.
		prevColor = ColorMatcher.Instance.GetColor((BulletColor)(colorIndex + 1));
		IncColorIndex();
		nextColor = ColorMatcher.Instance.GetColor((BulletColor)(colorIndex + 1));
	}

	// Update is called once per frame
	void Update ()
	{
		progress += Time.deltaTime * changeSpeed;
		if (progress >= 1f)
		{
			progress = 0f;
			NextColor();
		}

		Color col = Helpers.LerpColor(prevColor, nextColor, progress);
		renderer.color = col;
	}

	void IncColorIndex()
	{
		colorIndex ++;
		if (colorIndex >= 3)
		{
			colorIndex = 0;
		}

	}
}
