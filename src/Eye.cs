/*
 * Each frame moves a pupil toward the nearest object carrying any of the focusable tags. The pupil
 * is placed a fixed distance from the eye's centre along the normalized direction. If no other
 * object is found, it stays where it was.
 */
using UnityEngine;

public class Eye : MonoBehaviour
{
	public Transform pupil;
	public string[] focusableTags = new string[] { "Player", "Friend", "Foe" };
	public float pupilDistance = 0.05f;

	void FocusNearest()
	{
		float shortestSqrDist = float.MaxValue;
		Vector3 nearestTarget = Vector3.zero;

		// Iterate all focusable things
		foreach (string focusTag in focusableTags)
		{
			GameObject[] focusables = GameObject.FindGameObjectsWithTag(focusTag);
			foreach (GameObject focusable in focusables)
			{
				// Skips anything at the eye's exact position, because a zero offset has no
				// direction.
				if (focusable.transform.position != transform.position)
				{
					Vector3 focusablePos = focusable.transform.position;
					Vector3 diff = focusablePos - transform.position;
					float sqrDist = diff.sqrMagnitude;
					
					if (sqrDist < shortestSqrDist)
					{
						shortestSqrDist = sqrDist;
						nearestTarget = diff;
					}
				}
			}
		}
		if (shortestSqrDist != float.MaxValue)
		{
			Focus(nearestTarget.normalized);
		}
	}

	void Focus(Vector3 direction)
	{
		pupil.position = transform.position + direction * pupilDistance;
	}

	void Update()
	{
		FocusNearest();
	}
}
