/*
 * Plays a randomly chosen AudioSource on this object as a one-shot whenever a shape or turret
 * dies, so overlapping explosions do not cut each other off.
 */
using UnityEngine;

public class ExplosionSoundController : MonoBehaviour {

	AudioSource[] explosionFx;

	void Start(){
		explosionFx = GetComponents<AudioSource>();
	}

	void ShapeDied(Shape shape){
		var fx = explosionFx[Random.Range(0,explosionFx.Length)];
		fx.PlayOneShot(fx.clip, fx.volume);
	}
	
	void TurretDied(){
		var fx = explosionFx[Random.Range(0,explosionFx.Length)];
		fx.PlayOneShot(fx.clip, fx.volume);
	}

}
