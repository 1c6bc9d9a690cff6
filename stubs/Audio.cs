// Stands in for Unity's audio module (UnityEngine and UnityEngine.Audio), a plain stand-in:
// state only, no sound. A source plays from Play until Stop; one-shots leave no state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioLowPassFilter : Behaviour
    {
    }

    public class AudioHighPassFilter : Behaviour
    {
    }

    public class AudioDistortionFilter : Behaviour
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and gives true in this stub, unlike Unity, which returns false when
        /// the name is not an exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { floats[name] = value; return true; }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
