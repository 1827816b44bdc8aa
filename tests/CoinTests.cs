/*
 * Drives coins, hints, chapter locks, options, sharing and ads through a Session and checks the
 * text log, what the screen shows and the client's coin count. Log returns only what was written
 * since its previous call, so a bare game.Log() drops earlier lines before the step under test. In
 * the default session a rewarded video plays and rewards within the click that asks for it, unless
 * MobileAds.Offline is set. An Android session routes ads through the Android ad class, and the
 * test answers that class's Java callbacks itself.
 */
using Dorrimex.Sound;
using Game;
using GameClient;
using GardeTor.AD;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Coins, hints, ads, chapter unlock, options, messages and analytics.</summary>
    public class CoinTests
    {
        [Fact]
        public void ARewardedVideoAddsCoinsAndTheLabelFollowsAtOnce()
        {
            using (var game = new Session())
            {
                game.Run("click BtnStart");
                game.Log();
                // The video plays, rewards and closes within this click, so the label already
                // reads 3.
                var shown = game.Run("click BtnAddCoin", "show");
                Assert.Contains("CoinText: 3", shown);
                var log = game.Log();
                Assert.Contains("ads: rewarded video rewarded", log);
                Assert.Contains("analytics: RewardADData RewardADSuccess=UIMode", log);
                // Another video is loaded after the shown one closes.
                Assert.Contains("ads: rewarded video loaded", log.Substring(log.IndexOf("rewarded video closed")));
                // The reward is reported to analytics exactly once for this video.
                Assert.Single(log.Split('\n'), line => line == "analytics: AD_RewardedVideo_Reward");
                Assert.Contains("particles: CoinBurst(Clone)", log);
                Assert.Equal(3, Client.Ins.Coin);
            }
        }

        [Fact]
        public void AFailedLoadIsTriedAgainUntilTheVideoShows()
        {
            using (var game = new Session())
            {
                // Offline makes the video load fail with a network error, as the start's log
                // shows.
                GoogleMobileAds.Api.MobileAds.Offline = true;
                game.Start();
                Assert.Contains("[AD] RewardedVideo Load Failed : Network Error", game.Log());
                game.Run("click BtnStart", "click BtnAddCoin", "wait 6");
                // Six seconds offline give no coins.
                Assert.Equal(0, Client.Ins.Coin);
                GoogleMobileAds.Api.MobileAds.Offline = false;
                // Once back online, a retried load within 5 seconds lets the waiting video show
                // and pay RewardVidoeAddCoin.
                game.Run("wait 5");
                Assert.Equal(GameData.Ins.RewardVidoeAddCoin, Client.Ins.Coin);
            }
        }

        [Fact]
        public void AHintSpendsACoinAndDrawsOneLineOrFirstPlaysAVideo()
        {
            using (var game = new Session())
            {
                game.OpenLevel("Regular", 2);
                game.Log();
                // With no coins the first tip plays a rewarded video worth 3 and spends one on the
                // hint: 0 + 3 - 1 = 2.
                var board = game.Run("click BtnTip", "board");
                var log = game.Log();
                Assert.Contains("ads: rewarded video shown", log);
                Assert.Contains("sound: SE_Tip on SE", log);
                Assert.Equal(2, Client.Ins.Coin);
                Assert.Contains("flows 1/3  moves 1", board);
                // The hint drew one solution line, shown as a in row 3.
                Assert.Contains("3  . . a a", board);

                // With coins in hand the tip spends one, 2 - 1 = 1, and plays no video.
                board = game.Run("click BtnTip", "board");
                Assert.DoesNotContain("ads: rewarded video shown", game.Log());
                Assert.Equal(1, Client.Ins.Coin);
                Assert.Contains("flows 2/3  moves 2", board);
            }
        }

        [Fact]
        public void ALockedChapterAsksItsPriceAndUnlocksOnlyWithEnoughCoins()
        {
            using (var game = new Session())
            {
                var ask = game.Run("click BtnStart", "click Hexes", "show");
                // Hexes is locked and asks 5 coins.
                Assert.Contains("tip: UIMessageBox\n  TextTitle: Unlock chapter\n  TextContext: Unlock this chapter for 5 coins?\nclick: BtnYes, BtnNo", ask);
                // With 0 coins, BtnYes opens a second box offering only BtnYes.
                Assert.EndsWith("click: BtnYes", game.Run("click BtnYes", "show"));
                Assert.Contains("TextContext: Coin not enugh.", game.Run("show"));
                Assert.Contains("screen: UIMode", game.Run("click BtnYes", "click Hexes", "click BtnNo", "click Hexes", "show"));

                // The ask box reopened by the last click on Hexes is still open; with 7 coins its
                // BtnYes pays 5, leaving 2.
                Client.Ins.Coin = 7;
                game.Log();
                game.Run("click BtnYes");
                Assert.Contains("particles: UnlockEffect(Clone)", game.Log());
                Assert.Equal(2, Client.Ins.Coin);
                Assert.False(GameData.Ins.Chapters[1].Lock);
                // Once unlocked, Hexes opens its screen with no ask.
                Assert.Contains("screen: UIRegular", game.Run("click Hexes", "show"));
            }
        }

        [Fact]
        public void OptionsShowAnAdSwitchSoundThatOutlivesARestartAndResetProgress()
        {
            using (var game = new Session())
            {
                game.Run("click BtnStart");
                game.Log();
                // Opening the settings also shows an interstitial ad.
                Assert.Contains("BtnSEOn, BtnReset", game.Run("click BtnSetting", "show"));
                Assert.Contains("ads: interstitial shown", game.Log());
                game.Run("click BtnSEOn");
                // BtnSEOn mutes both sound effects and music, setting each volume to 0.
                Assert.Equal(0, SfxManager.Ins.GetVolume(SfxType.SE));
                Assert.Equal(0, SfxManager.Ins.GetVolume(SfxType.BGM));
                game.Run("click ImageBack", "click Regular");
                // The muted click is still played, at -80 dB.
                Assert.Contains("sound: SE_Click on SE at -80 dB", game.Log());

                // The mute survives a restart, and the settings then offer BtnSEOff.
                game.Start();
                Assert.Equal(0, SfxManager.Ins.GetVolume(SfxType.SE));
                Assert.Contains("BtnSEOff, BtnReset", game.Run("click BtnStart", "click BtnSetting", "show"));
                game.Run("click BtnSEOff");
                // BtnSEOff brings both volumes back to 1.
                Assert.Equal(1, SfxManager.Ins.GetVolume(SfxType.SE));
                Assert.Equal(1, SfxManager.Ins.GetVolume(SfxType.BGM));

                GameData.Ins.Chapters[1].UnLock();
                GameData.Ins.Chapters[0].LevelList[0].PassLevel();
                Assert.Contains("TextContext: Every level and chapter goes back to its first state.", game.Run("click BtnReset", "show"));
                // Confirming the reset returns to the main screen, locks chapter 1 again, clears
                // Pass on the first level and locks the second.
                Assert.Equal("screen: UIMain\nclick: BtnStart", game.Run("click BtnYes", "show"));
                Assert.True(GameData.Ins.Chapters[1].Lock);
                Assert.False(GameData.Ins.Chapters[0].LevelList[0].Pass);
                Assert.True(GameData.Ins.Chapters[0].LevelList[1].Lock);
            }
        }

        [Fact]
        public void ShareLogsTheLinkTheClearVideoAddsCoinsAndThePerfectSolvePlaysTheStars()
        {
            using (var game = new Session())
            {
                game.Run("click BtnStart", "click BtnShare");
                Assert.Contains("share: https://example.com/share \"A puzzle of lines\"", game.Log());
                game.Start();
                game.OpenLevel("Regular", 2);
                game.Solve();
                // After the clear, BtnAds plays a video that adds coins, and BtnShare shares
                // again.
                game.Run("wait 1", "click BtnAds", "wait 1", "click BtnShare");
                var log = game.Log();
                Assert.Contains("sound: SE_GotTip on SE", log);
                Assert.Contains("particles: AddCoinEffect(Clone)", log);
                Assert.Contains("particles: StarEffect(Clone)", log);
                Assert.Contains("share: https://example.com/share", log);
                // Replaying level 2 with an extra drag before Solve gives a clear that logs no
                // StarEffect.
                game.Run("click BtnBack", "click 2", "drag 0,1 0,0");
                game.Solve();
                game.Run("wait 1");
                Assert.DoesNotContain("StarEffect", game.Log());
            }
        }

        [Fact]
        public void OnAndroidTheAdCallsReachTheBridgeAndItsAnswersAreHandled()
        {
            using (var game = new Session(RuntimePlatform.Android))
            {
                // On Android the ad manager is the Android class, and each call it makes to the
                // Java side is logged.
                var ads = (ADAndroidBase)ADManager.Instance;
                Assert.Contains("android: call com.gardetor.AD.ADManager.init(ca-app-pub-0000000000000000~0000000000)", game.Log());
                // The test plays the Java side: a successful init makes the manager set up the
                // rewarded video.
                ads.OnJavaInit(ADAndroidBase.CODE_SUCCESS);
                Assert.Contains("android: call com.gardetor.AD.ADManager.setRewardedVideo(ca-app-pub-0000000000000000/0000000003)", game.Log());

                game.Run("click BtnStart", "click BtnAddCoin");
                Assert.Contains("android: call com.gardetor.AD.ADManager.showRewardedVideo()", game.Log());
                // A failed show pays nothing; the later success pays the 3 coins.
                ads.OnJavaShowRewardedVideo(ADAndroidBase.CODE_FAIL);
                Assert.Equal(0, Client.Ins.Coin);
                ads.OnJavaShowRewardedVideo(ADAndroidBase.CODE_SUCCESS);
                Assert.Contains("CoinText: 3", game.Run("show"));

                int count = 0;
                ads.OnIntegral = (success, more) => count = success ? more : -1;
                // The answer "0_4" reaches OnIntegral as success with 4; a failure would have set
                // count to -1.
                ads.OnJavaShowIntegral("0_4");
                Assert.Equal(4, count);
            }
        }
    }
}
