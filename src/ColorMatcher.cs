/*
 * Maps bullet colors to display colors set in the Inspector. Awake makes the latest instance the
 * singleton and fills a static dictionary, so the enum lookup only works after an instance has
 * woken.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorMatcher : MonoBehaviour
{
	private static Dictionary<BulletColor, Color> colorDic = new Dictionary<BulletColor, Color>();

	// Singleton
	private static ColorMatcher instance;
	public static ColorMatcher Instance
	{
		get { return instance; }
	}

	public Color colNone = Color.white;
	public Color col1;
	public Color col2;
	public Color col3;
	public Color col4;

	void Awake ()
	{
		instance = this;
		colorDic[BulletColor.NULL] = colNone;
		colorDic[BulletColor.violet] = col1;
		colorDic[BulletColor.cyan] = col2;
		colorDic[BulletColor.orange] = col3;
		colorDic[BulletColor.green] = col4;
	}

	public Color GetColor(BulletColor col)
	{
		// Throws KeyNotFoundException for any color that Awake did not add.
		return colorDic[col];
	}

	public Color GetColor(int idx)
	{
		// Indices 0 to 3 return the same fields that Awake maps to violet, cyan, orange and green.
		switch (idx)
		{
			case 0: return col1;
			case 1: return col2;
			case 2: return col3;
			case 3: return col4;
			default: throw new UnityException("No color for idx " + idx);
		}
	}
}
