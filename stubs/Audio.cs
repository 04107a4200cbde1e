// Stand-in for the engine (see README): audio sources keep their settings and play state. Hears nothing.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float spatialBlend;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        public float maxDistance = 500f;
        // True from Play until Stop.
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        // A copy is silent until played.
        internal override void EngineCopyFrom(Component original, Func<Object, Object> remap) => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        static AudioListener() => Engine.Resetting += () => volume = 1f;
    }
}
