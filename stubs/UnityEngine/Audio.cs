// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener, UnityEngine.Audio's mixer).
// Nothing is heard here: each play and one-shot shows as a log line with its mixer group.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1;
        public float spatialBlend;
        public float minDistance = 1;
        public float maxDistance = 500;

        public bool isPlaying { get; private set; }

        /// <summary>The group, and its exposed volume where that is turned down.</summary>
        string Group
        {
            get
            {
                var group = outputAudioMixerGroup;
                if (group == null) return "no group";
                float volume = 0;
                if (group.audioMixer != null && group.volumeParameter != null) group.audioMixer.GetFloat(group.volumeParameter, out volume);
                return group.name + (volume < 0 ? string.Format(System.Globalization.CultureInfo.InvariantCulture, " at {0:0.#} dB", volume) : "");
            }
        }

        public void Play()
        {
            isPlaying = clip != null;
            Debug.Log("sound: play " + (clip != null ? clip.name : "nothing") + (loop ? " (loop)" : "") + " on " + Group);
        }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            Debug.Log("sound: " + oneShot.name + " on " + Group);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;

        /// <summary>The mixer's exposed parameter that sets this group's volume in dB.</summary>
        public string volumeParameter;
    }

    /// <summary>Exposed float parameters by name; one never set reads 0 dB.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_Floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            if (!m_Floats.TryGetValue(name, out value)) value = 0;
            return true;
        }
    }
}
