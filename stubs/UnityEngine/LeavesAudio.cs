// Stands in for the Unity engine's sound (AudioSource, and UnityEngine.Audio's AudioMixer and AudioMixerGroup): no sound
// plays; the settings are kept as set.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        // The clips are blank: a clip ends as soon as it starts, unless it loops.
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = loop; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_Values[name] = value;
            return true;
        }
    }

    public class AudioMixerGroup : Object { }
}
