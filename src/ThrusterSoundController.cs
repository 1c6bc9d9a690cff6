/*
 * Sets the thruster sound's volume each frame from the parent's speed relative to its maximum.
 */
using UnityEngine;

public class ThrusterSoundController : MonoBehaviour {

	private AudioSource thrustSound;
	private Motion motion;

	void Start(){
		motion = gameObject.transform.parent.GetComponent<Motion>();
		thrustSound = GetComponent<AudioSource>();	
	}

	void Update () {
		// Lerp clamps its factor, so the volume stays between 0 and 0.1; at half the maximum
		// velocity it is 0.05.
		float res = (motion.Velocity/motion.maxVelocity).magnitude;
		thrustSound.volume = Mathf.Lerp(0, 0.1f, res);
	}
}
