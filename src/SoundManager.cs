/*
 * Holds the game's named sound clips from the Inspector and plays them through SfxManager: effects
 * as one-shots on the SE channel, and the background track as looping music.
 */
using System;
using Dorrimex.Inspector;
using System.Collections.Generic;
using Dorrimex.Sound;
using UnityEngine;
using JetBrains.Annotations;

public class SoundManager : MonoSingleton<SoundManager>
{
    [Reorderable, CanBeNull]
    public List<AudioClip> SE_Flows;
    public AudioClip SE_Break;
    public AudioClip SE_Click;
    public AudioClip SE_Tips;
    public AudioClip SE_Win;
    public AudioClip SE_GotTip;

    public AudioClip MU_Background;
    
    public void PlayMusic()
    {
        // The AudioClip overload of PlayBGM leaves CurrentBgm unchanged and starts no fade-out,
        // only the one-second fade-in.
        SfxManager.Ins.PlayBGM(MU_Background, true);
    }

    public void PlayFlow(int index)
    {
        // Indexes past the end of the list are ignored, but a negative index still throws
        // ArgumentOutOfRangeException.
        if (index < SE_Flows.Count)
        {
            SfxManager.Ins.PlayOneShot(SfxType.SE, SE_Flows[index]);
        }
    }

    public void PlayBreak()
    {
        SfxManager.Ins.PlayOneShot(SfxType.SE, SE_Break);
    }

    public void PlayClick()
    {
        SfxManager.Ins.PlayOneShot(SfxType.SE, SE_Click);
    }

    public void PlayTips()
    {
        SfxManager.Ins.PlayOneShot(SfxType.SE, SE_Tips);
    }

    public void PlayWin()
    {
        SfxManager.Ins.PlayOneShot(SfxType.SE, SE_Win);
    }

    public void PlayGotTip()
    {
        SfxManager.Ins.PlayOneShot(SfxType.SE, SE_GotTip);
    }
}
