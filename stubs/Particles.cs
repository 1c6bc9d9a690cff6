// Stands in for Unity's legacy particle components, a plain stand-in: state only, no particles.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public Vector3 localVelocity;

        /// <summary>Particles emitted by Emit so far (none ever die here).</summary>
        public int particleCount { get; private set; }

        public void Emit(int count) { particleCount += count; }
    }

    public class ParticleAnimator : Component
    {
        public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };
    }
}
