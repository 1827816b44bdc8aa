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

        string Group { get { return outputAudioMixerGroup != null ? outputAudioMixerGroup.name : "no group"; } }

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
