/*
 * Routes game audio through five AudioSources, one per channel, and through the mixer's exposed
 * volume parameters. It rebuilds the sources on the scene's AudioListener after every scene load.
 * Channel lookups use two dictionaries that Refresh fills, so GetGroup, GetSource and PlayOneShot
 * work only after a listener has been found. Clips named by a string or an SfxEnum are loaded from
 * Resources by that name. Music changes fade the BGM mixer volume out and back in with coroutines,
 * keeping the level from before the fade in _bgmVolume.
 */
using Dorrimex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

namespace Dorrimex.Sound
{
    public class SfxManager : MonoSingleton<SfxManager>
    {
        public AudioSource BGMSource { get; private set; }
        public AudioSource BGSSource { get; private set; }
        public AudioSource SESource { get; private set; }
        public AudioSource MESource { get; private set; }
        public AudioSource VoiceSource { get; private set; }

        public AudioListener Listener { get; private set; }

        public SfxEnum CurrentBgm { get; private set; }

        public AudioMixer Mixer;
        public AudioMixerGroup BGMGroup;
        public AudioMixerGroup BGSGroup;
        public AudioMixerGroup SEGroup;
        public AudioMixerGroup MEGroup;
        public AudioMixerGroup VoiceGroup;

        /// <summary>
        /// Both dictionaries map Master to the BGM source and group, so Master one-shots play on
        /// the music channel.
        /// </summary>
        protected Dictionary<SfxType, AudioSource> AudioSources = new Dictionary<SfxType, AudioSource>();
        protected Dictionary<SfxType, AudioMixerGroup> AudioMixerGroups = new Dictionary<SfxType, AudioMixerGroup>();

        // The BGM volume a fade-out started from, which the next clip fades back in to.
        private float? _bgmVolume;

        protected override void Awake()
        {
            base.Awake();
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            Refresh();
        }

        void Refresh()
        {
            // With no AudioListener in the scene, it returns early and leaves the sources and
            // dictionaries as they were.
            Listener = FindObjectOfType<AudioListener>();
            if (Listener == null)
            {
                return;
            }
            // Any AudioSources already on the listener object are destroyed first, so repeated
            // refreshes do not pile up sources.
            var source = Listener.gameObject.GetComponents<AudioSource>();
            foreach (var s in source)
            {
                Destroy(s);
            }
            BGMSource = Listener.gameObject.AddComponent<AudioSource>();
            BGSSource = Listener.gameObject.AddComponent<AudioSource>();
            SESource = Listener.gameObject.AddComponent<AudioSource>();
            MESource = Listener.gameObject.AddComponent<AudioSource>();
            VoiceSource = Listener.gameObject.AddComponent<AudioSource>();
            BGMSource.outputAudioMixerGroup = BGMGroup;
            BGSSource.outputAudioMixerGroup = BGSGroup;
            SESource.outputAudioMixerGroup = SEGroup;
            MESource.outputAudioMixerGroup = MEGroup;
            VoiceSource.outputAudioMixerGroup = VoiceGroup;

            // Clearing before adding matters because Dictionary.Add throws on a duplicate key, and
            // Refresh runs on every scene load.
            AudioSources.Clear();
            AudioSources.Add(SfxType.Master, BGMSource);
            AudioSources.Add(SfxType.BGM, BGMSource);
            AudioSources.Add(SfxType.BGS, BGSSource);
            AudioSources.Add(SfxType.SE, SESource);
            AudioSources.Add(SfxType.ME, MESource);
            AudioSources.Add(SfxType.Voice, VoiceSource);

            AudioMixerGroups.Clear();
            AudioMixerGroups.Add(SfxType.Master, BGMGroup);
            AudioMixerGroups.Add(SfxType.BGM, BGMGroup);
            AudioMixerGroups.Add(SfxType.BGS, BGSGroup);
            AudioMixerGroups.Add(SfxType.SE, SEGroup);
            AudioMixerGroups.Add(SfxType.ME, MEGroup);
            AudioMixerGroups.Add(SfxType.Voice, VoiceGroup);
        }

        public AudioMixerGroup GetGroup(SfxType type)
        {
            // Throws KeyNotFoundException until Refresh has filled the dictionary.
            return AudioMixerGroups[type];
        }

        public AudioSource GetSource(SfxType type)
        {
            return AudioSources[type];
        }

        /// <summary>
        /// Writes the mixer parameter "Master". The typed overloads use the SfxType member name as
        /// the parameter name, so the mixer needs parameters named BGM, SE and so on.
        /// </summary>
        public void SetVolume(float volume)
        {
            Mixer.SetVolume("Master", volume);
        }

        public float GetVolume()
        {
            return Mixer.GetVolume("Master");
        }

        public void SetVolume(SfxType type, float volume)
        {
            Mixer.SetVolume(type.ToString(), volume);
        }

        public float GetVolume(SfxType type)
        {
            return Mixer.GetVolume(type.ToString());
        }

        public void PlayOneShot(SfxEnum sound)
        {
            PlayOneShot(SfxType.SE, sound.ToString());
        }

        public void PlayOneShot(string soundName)
        {
            PlayOneShot(SfxType.SE, soundName);
        }

        public void PlayOneShot(SfxType type, SfxEnum sound)
        {
            PlayOneShot(type, sound.ToString());
        }

        public void PlayOneShot(SfxType type, string soundName)
        {
            // The name must match a clip path under a Resources folder.
            var clip = Resources.Load<AudioClip>(soundName);
            AudioSources[type].PlayOneShot(clip);
        }

        public void PlayOneShot(SfxType type, AudioClip clip)
        {
            AudioSources[type].PlayOneShot(clip);
        }

        /// <summary>
        /// A new track updates CurrentBgm and starts a fade-out over half of inTime, which the new
        /// clip then cancels. Replaying the same track skips that fade-out.
        /// </summary>
        public void PlayBGM(SfxEnum bgm, bool loop = true, float inTime = 1f)
        {
            if (bgm != CurrentBgm)
            {
                CurrentBgm = bgm;
                PauseBGM(inTime / 2);
            }
            var clip = Resources.Load<AudioClip>(bgm.ToString());
            PlayBGM(clip, loop, inTime);
        }

        public void PlayBGM(AudioClip clip, bool loop, float inTime = 1f)
        {
            // A fade-out still running, and its delayed Stop, would silence the new clip.
            StopAllCoroutines();
            BGMSource.clip = clip;
            BGMSource.loop = loop;
            BGMSource.Play();

            // The BGM volume from before any fade-out becomes the fade-in target. The mixer starts
            // from 0.
            var volume = _bgmVolume ?? GetVolume(SfxType.BGM);
            // Clearing it lets the next PauseBGM save the level this fade-in is heading to.
            _bgmVolume = null;
            SetVolume(SfxType.BGM, 0);
            StartCoroutine(_BGMFade(inTime, volume));
        }

        public void PauseBGM(float outTime = 1)
        {
            // The ?? keeps the first saved level. If a second fade-out starts at 0.4 while one
            // that began at 0.8 is still running, 0.8 stays the level to return to.
            _bgmVolume = _bgmVolume ?? GetVolume(SfxType.BGM);
            StartCoroutine(_BGMFade(outTime, 0));
            this.ExecuteDelay(() =>
            {
                BGMSource.Stop();
            }, outTime, true);
        }

        /// <summary>
        /// Each frame adds diff * unscaledDeltaTime / time, so the fade, up or down, takes time
        /// seconds. A rise of 0.8 with time 1 at 60 fps adds about 0.013 per frame. Unscaled time
        /// keeps fades running while timeScale is 0.
        /// </summary>
        IEnumerator _BGMFade(float time, float targetValue)
        {
            // The fade starts from the mixer's current value, so one begun mid-fade carries on
            // from where the other left the volume.
            var value = GetVolume(SfxType.BGM);
            var diff = targetValue - value;
            // The product is the distance still to go in the fade's direction. The loop ends once
            // it drops to 1e-6 or below, including after a step that overshoots. When the start
            // equals the target the product is 0, and no frame is spent.
            while ((targetValue - value) * Mathf.Sign(diff) > 1e-6f)
            {
                value += diff * Time.unscaledDeltaTime / time;
                SetVolume(SfxType.BGM, value);
                yield return null;
            }
            // Snaps to the exact target, which undoes any overshoot from the last step.
            value = targetValue;
            SetVolume(SfxType.BGM, value);
        }
    }
}
