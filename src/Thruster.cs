/*
 * Turns a particle emitter on while the Motion component's velocity is large enough, and aims its
 * particles opposite the movement.
 */
using UnityEngine;

public class Thruster : MonoBehaviour {
    public ParticleEmitter thruster;
    private Motion motion;
    private float power = 1.3f;

    void Start()
    {
        motion = GetComponent<Motion>();
    }

    // Update is called once per frame
    void Update()
    {
        // Squared speed above 0.4 means speed above about 0.63.
        if (motion.Velocity.sqrMagnitude > 0.4f)
        {
            if(!thruster.emit) thruster.emit = true;
            thruster.localVelocity = motion.Velocity.normalized * -power;
        }
        else
        {
            if (thruster.emit) thruster.emit = false;
        }
    }


}
