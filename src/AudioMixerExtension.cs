using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Docs at http://docs.unity3d.com/ScriptReference/Audio.AudioMixer.html
/// </summary>
public static class AudioMixerExtension 
{
    /// <param name="volume">[0.0 - 1.0] Float var between 0(mute) and 1(0db)</param>
    /// <param name="groupName">Make sure that the exposed volume is named "{name}Volume"</param>
    public static void SetVolume(this AudioMixer mixer, string groupName, float volume) 
    {
        volume = Mathf.Clamp01(volume); //Validation
        // Linear map onto -80..0 dB, so 0.5 gives -40 dB.
        mixer.SetFloat(groupName + "Volume", Mathf.Lerp(-80, 0, volume)); //Set the actual value of exposed volume property mixer
    }

    public static float GetVolume(this AudioMixer mixer, string groupName) 
    {
        float volume = -1;
        mixer.GetFloat(groupName + "Volume", out volume);
        // Inverts the SetVolume mapping: -40 dB gives 1 - 0.5 = 0.5, and 0 dB gives 1.
        volume = 1 - volume / -80; //recalculate .. to reverse effect of extension's SetVolume method
        return volume;
    }
}
