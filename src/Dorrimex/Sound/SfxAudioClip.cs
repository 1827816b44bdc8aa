/*
 * Gives an object a 3D audio source for one clip, built in a child object at Start, and each frame
 * while it plays moves that source's volume toward a target, so Play fades in from silence and
 * Stop fades out.
 */
using UnityEngine;

namespace Dorrimex.Sound
{
    public class SfxAudioClip : MonoBehaviour
    {
        public AudioClip Clip;
        public SfxType Type;

        public bool Loop;
        public bool PlayOnAwake;

        public float Volume = 1;
        public float FadeDelta = 1;
        float _targetVolume;

        public AudioSource Source { get; private set; }

        void Start()
        {
            var childObj = new GameObject("AudioClip " + Clip.name);
            childObj.transform.SetParent(transform, false);
            Source = childObj.AddComponent<AudioSource>();
            if (SfxManager.Ins != null)
            {
                Source.outputAudioMixerGroup = SfxManager.Ins.GetGroup(Type);
            }
            Source.playOnAwake = PlayOnAwake;
            Source.spatialBlend = 1;
            Source.clip = Clip;
            Source.loop = Loop;
            Source.minDistance = 5;
            Source.maxDistance = 100;


            _targetVolume = Volume;
            if (PlayOnAwake)
            {
                Source.Play();
            }
        }

        void Update()
        {
            if (Source.isPlaying)
            {
                // FadeDelta is a step per frame, not per second: Volume 1 with FadeDelta 0.1 fades
                // in over ten frames.
                Source.volume = Mathf.MoveTowards(Source.volume, _targetVolume, FadeDelta);
            }
        }

        public void Play()
        {
            _targetVolume = Volume;
            Source.volume = 0;
            Source.Play();
        }

        public void Stop()
        {
            // Only the target changes; the source keeps playing at volume 0 once the fade ends.
            _targetVolume = 0;
        }

    }
}
