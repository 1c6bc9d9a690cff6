/*
 * Static math and randomness helpers: degree conversion, 2D turning toward a point, signed angles,
 * a random rotation direction, in-place shuffles and per-channel color blending.
 */
using UnityEngine;
using System.Collections.Generic;

public class Helpers : MonoBehaviour
{
	public static float DegToRad(float degrees)
	{
		return degrees / 180f * Mathf.PI;
	}

	/**
		Turns the transformation towards lookAtPosition.
		Returns true when still turning.
	*/
	public static bool TurnToPos(Transform transform, Vector3 lookAtPosition, float rotationSpeed)
	{
		// A target at the world origin counts as no target, so the call reports that it is not
		// turning.
		if (lookAtPosition != Vector3.zero)
		{
			Vector3 lookDirection = lookAtPosition - transform.position;
			lookDirection.z = 0;
			lookDirection.Normalize();

			// The angle is measured from +y and moved into 0..360 to match eulerAngles.z; for
			// example, a target straight right gives 90, the cross z is -1, so the goal becomes
			// 270.
			float angleGoal = Vector2.Angle(Vector2.up, lookDirection);
			if (Vector3.Cross(Vector3.up, lookDirection).z < 0) // going clockwise
			{
				angleGoal = 360 - angleGoal; // make angle negative so it will rotate correctly
			}

			float angleDiff = transform.eulerAngles.z - angleGoal;
			if (Mathf.Abs(angleDiff) <= 1f) // close but no cigar
			{
				return false;
			}

			// rotateTowards
			float rotateAngleTo = Mathf.MoveTowardsAngle(transform.eulerAngles.z, angleGoal, (rotationSpeed * Time.deltaTime));
			transform.eulerAngles = new Vector3(0, 0, rotateAngleTo);

			// True while still more than one degree from the goal after this step.
			return Mathf.Abs(rotateAngleTo - angleGoal) > 1f;
		}
		else
		{
			return false;
		}
	}

	public static float AngleDifference(Vector2 vecA, Vector2 vecB)
	{
		float angle = Vector2.Angle(vecA, vecB);
		// The Vector2 inputs become Vector3 with z zero, so the sign of the cross product's z
		// marks a clockwise turn, which is returned as negative.
		if (Vector3.Cross(vecA, vecB).z < 0) // going clockwise
		{
			angle = -angle;
		}

		return angle;
	}

	public static Rotate.RotDirection RandomRotDirection()
	{
		int rand = Random.Range(0, 2);
		// Range with ints excludes 2, so rand is 0 or 1, cast to +1 or -1 as a RotDirection.
		return (Rotate.RotDirection)(rand == 0 ? 1 : -1);
	}

	public static T[] Shuffle<T>(T[] l)
	{
		// Fisher-Yates: each slot swaps with a random slot from itself to the end; the array is
		// changed in place and also returned.
		for(int i = 0; i<l.Length; i++)
		{
			T temp = l[i];
			int rand = Random.Range(i, l.Length);
			l[i] = l[rand];
			l[rand] = temp;
		}
		return l;
	}

	public static void Shuffle<T>(List<T> l)
	{
		for (int i = 0; i < l.Count; i++)
		{
			T temp = l[i];
			int rand = Random.Range(i, l.Count);
			l[i] = l[rand];
			l[rand] = temp;
		}
	}

	public static Color LerpColor(Color colorA, Color colorB, float progress)
	{
		return new Color(
			Mathf.Lerp(colorA.r, colorB.r, progress),
			Mathf.Lerp(colorA.g, colorB.g, progress),
			Mathf.Lerp(colorA.b, colorB.b, progress),
			Mathf.Lerp(colorA.a, colorB.a, progress)
		);
	}
}
