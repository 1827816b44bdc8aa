/*
 * Checks the sound layer and the SDK layer through a Session. This covers the button click sound,
 * volume sliders, fading clips and music, and the SDK object chosen by platform. Sound and SDK
 * calls are observed through the lines that Session.Log returns. Time moves forward with wait
 * commands or with Host.RunFrame calls given a frame time. The Android test starts its Session on
 * RuntimePlatform.Android and feeds JSON answers to the SDK's On handlers by hand, as the bridge
 * would.
 */
using System;
using Dorrimex.Sound;
using GardeTor.SDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The sounds the game plays, the volume components, and the SDK layer.</summary>
    public class SoundSdkTests
    {
        [Fact]
        public void TheStartButtonSoundsOnPointerDown()
        {
            using (var game = new Session())
            {
                var input = UnityEngine.EventSystems.EventSystem.current.GetComponent<UnityEngine.EventSystems.TouchInputModule>();
                input.Press(new Vector2(360, 640));
                // The click sound is logged on the press alone, before the release.
                Assert.Contains("sound: SE_Click on SE", game.Log());
                input.Release(new Vector2(360, 640));
            }
        }

        [Fact]
        public void ASliderSetsItsGroupsVolumeAndShowsItWhenEnabled()
        {
            using (var game = new Session())
            {
                // The volume is set while the slider's object is inactive. Enabling the object
                // makes SliderVolumeCtrl show 0.5 on a slider with a maximum of 100 as 50.
                SfxManager.Ins.SetVolume(SfxType.BGM, 0.5f);
                var go = new GameObject("Volume");
                go.SetActive(false);
                var slider = go.AddComponent<Slider>();
                slider.maxValue = 100;
                go.AddComponent<SliderVolumeCtrl>().Type = SfxType.BGM;
                go.SetActive(true);
                Assert.Equal(50, slider.value, 3);
                // 20 out of a maximum of 100 sets the BGM volume to 0.2.
                slider.value = 20;
                Assert.Equal(0.2f, SfxManager.Ins.GetVolume(SfxType.BGM), 4);
            }
        }

        [Fact]
        public void AClipPlaysOnItsGroupAndFadesStepByStep()
        {
            using (var game = new Session())
            {
                var go = new GameObject("Clip");
                go.SetActive(false);
                var clip = go.AddComponent<SfxAudioClip>();
                clip.Clip = Resources.Load<AudioClip>("SE_Win");
                clip.Type = SfxType.ME;
                // With a fade step of 0.25, two frames bring the volume to 0.5, and one frame
                // after Stop brings it back down to 0.25.
                clip.FadeDelta = 0.25f;
                go.SetActive(true);
                game.Run("wait 0.1");
                clip.Play();
                Assert.Contains("sound: play SE_Win on ME", game.Log());
                Host.RunFrame(0.02f);
                Host.RunFrame(0.02f);
                Assert.Equal(0.5f, clip.Source.volume, 4);
                clip.Stop();
                Host.RunFrame(0.02f);
                Assert.Equal(0.25f, clip.Source.volume, 4);
                // The source is also expected to be fully 3D.
                Assert.Equal(1, clip.Source.spatialBlend);
            }
        }

        [Fact]
        public void ANewTrackFadesInToTheMusicVolumeAndAPauseFadesOutThenStops()
        {
            using (var game = new Session())
            {
                var sfx = SfxManager.Ins;
                game.Run("wait 1");
                sfx.PlayBGM(SfxEnum.SE_Win);
                game.Run("wait 1");
                Assert.True(sfx.BGMSource.isPlaying);
                // One second after PlayBGM, the music volume has faded in to 1.
                Assert.Equal(1, sfx.GetVolume(SfxType.BGM), 4);
                // A pause with a 0.5 second fade is at about half volume after 0.25 seconds. After
                // a further second the volume is 0 and the source has stopped.
                sfx.PauseBGM(0.5f);
                Host.RunFrame(0.25f);
                Assert.Equal(0.5f, sfx.GetVolume(SfxType.BGM), 1);
                game.Run("wait 1");
                Assert.Equal(0, sfx.GetVolume(SfxType.BGM));
                Assert.False(sfx.BGMSource.isPlaying);
            }
        }

        [Fact]
        public void InTheEditorALoginLandsAtOnceAndPayingStaysUnpaid()
        {
            using (var game = new Session())
            {
                // On the default LinuxPlayer platform that Session sets, the SDK is SdkEditorBase,
                // and its login has called back by the next frame.
                Assert.IsType<SdkEditorBase>(SdkManager.Instance);
                bool? logged = null;
                SdkManager.Instance.Login(SdkLoginType.QQ, "ann", ok => logged = ok);
                Host.RunFrame(0.02f);
                Assert.True(logged);
                Assert.True(SdkManager.Instance.IsLogIn);
                Assert.Equal("ann", SdkManager.Instance.UserID);
                SdkManager.Instance.Pay(new SdkPayInfo { RequestID = "r1", Amount = 6 });
                Assert.Contains("no store here, the order stays unpaid", game.Log());
            }
        }

        [Fact]
        public void OnAndroidCallsReachTheBridgeAndItsAnswersAreHandled()
        {
            using (var game = new Session(RuntimePlatform.Android))
            {
                var sdk = SdkManager.Instance;
                Assert.IsType<SdkAndroidBase>(sdk);
                bool? logged = null, loggedOut = null;
                sdk.Login(SdkLoginType.Channel, "ann", ok => logged = ok);
                // A Channel login passes only the name to the bridge, while the WeChat login
                // passes a number ahead of it. Pay sends the pay info as JSON.
                sdk.Login(SdkLoginType.WeChat, "bob", ok => logged = ok);
                sdk.Pay(new SdkPayInfo { RequestID = "r1", Amount = 6, Reward = 4 });
                var calls = game.Log();
                Assert.Contains("android: call com.gardetor.SDKManager.login(ann)", calls);
                Assert.Contains("android: call com.gardetor.SDKManager.login(2, bob)", calls);
                Assert.Contains("android: call com.gardetor.SDKManager.pay({\"RequestID\":\"r1\",\"Amount\":6,\"Reward\":4})", calls);

                // A code of 0 counts as success, and the playerID in the answer becomes UserID,
                // which is kept apart from the device ID.
                sdk.OnLogin("{\"code\":0,\"playerID\":\"p7\"}");
                game.Run("wait 0.1");
                Assert.True(logged);
                Assert.Equal("p7", sdk.UserID);
                Assert.NotEqual("p7", sdk.GetDeviceID());

                // A nonzero code logs the reason as a failure. Code 0 logs a coin reward event to
                // analytics.
                sdk.OnPay("{\"code\":1,\"reason\":\"cancelled\"}");
                Assert.Contains("OnPay Fail! cancelled", game.Log());
                sdk.OnPay("{\"code\":0}");
                Assert.Contains("analytics: Reward_Coin Amount=64", game.Log());

                sdk.Logout(ok => loggedOut = ok);
                sdk.OnLogout("{\"code\":0}");
                Assert.True(loggedOut);
                Assert.False(sdk.IsLogIn);
                Assert.Null(sdk.UserID);
                // loggedOut is cleared so the check below can show that a failed login leaves the
                // logout callback alone.
                loggedOut = null;
                sdk.Login("cat", ok => logged = ok);
                sdk.OnLogin("{\"code\":1}");
                Assert.False(logged);
                Assert.Null(loggedOut);

                // Switching account calls login on the bridge again with no arguments. An exit
                // answer with a nonzero code keeps the game running, and code 0 asks Host to quit.
                sdk.OnSwitchAccount("{\"code\":0}");
                Assert.Contains("android: call com.gardetor.SDKManager.login()", game.Log());
                sdk.OnExitGame("{\"code\":-1,\"reason\":\"stay\"}");
                Assert.False(Host.QuitRequested);
                sdk.OnExitGame("{\"code\":0}");
                Assert.True(Host.QuitRequested);
            }
        }
    }
}
