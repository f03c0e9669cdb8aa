// Stand-in for the Unity engine: a plain audio device that writes one line for each clip that
// starts and each mixer change, written from what the game scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A sound asset (art is absent: clips are blank placeholders with a name and a length).
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = (float)lengthSamples / frequency;
            return clip;
        }
    }

    /// <summary>
    /// Plays clips.
    /// </summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
                Console.WriteLine("audio: " + name + " plays " + clip.name + " (" + clip.length + " s)");
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// A mixer with exposed volume parameters (in dB) and snapshots.
    /// </summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _exposed = new Dictionary<string, float>();
        private readonly List<AudioMixerSnapshot> _snapshots = new List<AudioMixerSnapshot>();

        internal AudioMixer(string name, string[] exposedParameters, string[] snapshots)
        {
            this.name = name;
            foreach (string parameter in exposedParameters)
                _exposed[parameter] = 0f;
            foreach (string snapshot in snapshots)
                _snapshots.Add(new AudioMixerSnapshot(this, snapshot));
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            return _snapshots.FirstOrDefault(s => s.name == name);
        }

        public bool GetFloat(string name, out float value)
        {
            return _exposed.TryGetValue(name, out value);
        }

        public bool SetFloat(string name, float value)
        {
            if (!_exposed.ContainsKey(name))
                return false;
            _exposed[name] = value;
            Console.WriteLine("audio: mixer " + this.name + " " + name + " = " + value + " dB");
            return true;
        }

        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            Console.WriteLine("audio: mixer " + name + " -> " + string.Join(", ", snapshots.Select(s => s == null ? "none" : s.name)));
        }
    }

    /// <summary>
    /// A stored state of a mixer.
    /// </summary>
    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; private set; }

        internal AudioMixerSnapshot(AudioMixer mixer, string name)
        {
            audioMixer = mixer;
            this.name = name;
        }
    }
}
