/*
 * Drives Google Mobile Ads banner, interstitial and rewarded-video units behind the ADBase
 * interface. Init starts the SDK and then calls OnInit at once. OnInit builds each unit from the
 * IDs in ADGlobal.Ins and registers its event handlers, and the interstitial and rewarded setups
 * also start a first load. Each full-screen format keeps a loading flag and a showing flag: a load
 * call is skipped while a request is in flight or an ad is already ready, a failed load is retried
 * through ExecuteDelay with ReloadTime, and closing an ad clears the showing flag and loads the
 * next one. A show call starts a coroutine that waits frame by frame until an ad is loaded and
 * then shows it.
 */
using UnityEngine;
using System;
using System.Collections;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.AdColony;
using GoogleMobileAds.Api.Mediation.Vungle;
using GardeTor.Analysis;

namespace GardeTor.AD
{
	public class ADAdMob : ADBase
	{
		
		/// <summary>
		/// Banner Attribute
		/// </summary>
		private BannerView _bannerView;

		/// <summary>
		/// Interstitial Attribute
		/// </summary>
		private InterstitialAd _interstitial;
		/// <summary>
		/// Coroutine started by ShowInterstitial that waits for a loaded ad; it is kept so a later
		/// show request or StopInterstitial can cancel it.
		/// </summary>
		private Coroutine _interstitialCoroutine;
		/// <summary>
		/// True from the moment Show is called until OnAdClosed or StopInterstitial runs; while
		/// true, further show requests return early.
		/// </summary>
		private bool _isInterstitialShowing;
		/// <summary>
		/// True only while a LoadAd request is outstanding, and cleared by both the loaded handler
		/// and the failed handler, so LoadInterstitial never stacks requests.
		/// </summary>
		private bool _isInterstitialLoading=false;

		/// <summary>
		/// RewardedVideo Attribute
		/// </summary>
		//需要传值进去
		private RewardBasedVideoAd _rewardBasedVideo;
		/// <summary>
		/// Kept because the shared rewarded object takes the unit ID on every LoadAd call rather
		/// than when it is created.
		/// </summary>
		private string _rewardedVideoID;
		private Coroutine _rewardedVideoCoroutine;
		private bool _isRewardVideoShowing;
		private bool _isRewardVideoLoading;

		/// <summary>
		/// ReloadTime Attribute
		/// </summary>
		public float ReloadTime = 5f;

		/// <summary>
		/// Init
		/// </summary>
		/// <param name="appID"></param>
		public override void Init (string appID)
		{
			// Runs first, so UnityThread is set up before any handler below queues work through
			// it.
			UnityThread.initUnityThread();
			MobileAds.Initialize(appID);
			// Success is reported without checking, so the three units are created straight after
			// Initialize returns.
			OnInit(true);

		}
		public override void OnInit(bool success)
		{
			// Each setter registers its handlers before it loads anything; the banner itself is
			// not requested until ShowBanner.
			SetBanner (ADGlobal.Ins.BannerID,ShowLocType.Bottom);
			SetInterstitial (ADGlobal.Ins.InterstitialID);
			SetRewardedVideo(ADGlobal.Ins.RewardedVideoID);

		}

		#region Banner

		/// <summary>
		/// Banner Setup
		/// </summary>
		public override void SetBanner (string unitID,ShowLocType location = ShowLocType.Bottom)
		{
			ADDebug.Log ("Banner Init");
			//创建Banner
			AdPosition position = ADGlobal.Ins.BannerLocation == ADLocation.Bottom ? AdPosition.Bottom : AdPosition.Top;
			// Placement follows ADGlobal.Ins.BannerLocation, with Bottom mapping to
			// AdPosition.Bottom and anything else to Top. The size is the configured BannerSize
			// cut to whole numbers, so (320.7, 50) becomes 320x50.
			_bannerView = new BannerView (unitID, new AdSize ((int)ADGlobal.Ins.BannerSize.x, (int)ADGlobal.Ins.BannerSize.y),position);
			//加载成功
			_bannerView.OnAdLoaded += (sender, args) => {
				// The analytics show event is counted when the banner loads successfully, not when
				// it opens.
				ADDebug.Log ("Banner Load Success" + "	" + _bannerView.MediationAdapterClassName ());
				//埋点
				AnalysisManager.Instance.Event (EventString.AD_Banner_Show);

			};
			//加载失败
			_bannerView.OnAdFailedToLoad += (sender, args) => {
				ADDebug.Error ("Banner Load Failed : " + args.Message);

				//重新请求
				this.ExecuteDelay (() => {
					// Each failure hands a fresh empty request to ExecuteDelay with ReloadTime,
					// and every further failure schedules another, so retries go on until a load
					// succeeds.
					AdRequest request = new AdRequest.Builder ().Build ();
					_bannerView.LoadAd (request);
				}, ReloadTime, true);
			};
			//Banner 显示
			_bannerView.OnAdOpening += (sender, args) => {
				ADDebug.Log ("Banner Open");

			};
			//Banner 关闭
			_bannerView.OnAdClosed += (sender, args) => {
				ADDebug.Log ("Banner Close");

			};
			_bannerView.OnAdLeavingApplication += (sender, args) => {
			};
		}

		/// <summary>
		/// Show Banner.
		/// </summary>
		public override void ShowBanner ()
		{
			ADDebug.Log ("Banner Load Start");
			//发送广告请求
			AdRequest request = new AdRequest.Builder().Build ();
			// The view created in SetBanner stays empty until this request, so SetBanner must have
			// run first.
			_bannerView.LoadAd (request);
		}

		#endregion

		#region Interstitial 插屏广告

		public override void SetInterstitial (string unitID)
		{
			ADDebug.Log ("Interstitial Init");
			// Handlers are attached before the LoadInterstitial call at the end of this method, so
			// no event from the first load is missed.
			_interstitial = new InterstitialAd (unitID);

			_interstitial.OnAdLoaded += (sender, args) => {
				_isInterstitialLoading=false;
				ADDebug.Log ("Interstitial Load Success" + "	" + _interstitial.MediationAdapterClassName ());
			};
			_interstitial.OnAdFailedToLoad += (sender, args) => {                
				_isInterstitialLoading=false;     
				ADDebug.Error ("Interstitial Load Failed : " + args.Message);

				this.ExecuteDelay (() => {
					LoadInterstitial ();
				}, ReloadTime, true);
			};
			_interstitial.OnAdOpening += (sender, args) => {
				ADDebug.Log ("Interstitial Open");

			};
			_interstitial.OnAdClosed += (sender, args) => {
				// Clearing this flag is what lets ShowInterstitial run again, and the load below
				// then fetches the next ad for the following show.
				_isInterstitialShowing = false;
				ADDebug.Log ("Interstitial Close");

				//重新加载
				LoadInterstitial();
			};
			_interstitial.OnAdLeavingApplication += (sender, args) => {
			};

			LoadInterstitial ();
		}

		/// <summary>
		/// Load Interstitial.
		/// </summary>
		/// <param name="onDone">On done.</param>
		public override void LoadInterstitial (Action onDone = null)
		{
			// Two guards keep one request at a time: skip while a request is outstanding, and skip
			// when a loaded ad is already waiting to be shown.
			if (_isInterstitialLoading) {
				ADDebug.Log ("Interstitial Is Loading");
				return;
			}

			if (_interstitial.IsLoaded ()) {
				ADDebug.Log ("Interstitial IsLoaded");
				return;
			}

			ADDebug.Log ("Interstitial Load Start");

			//Vungle
			var vungleExtras = new VungleInterstitialMediationExtras ();
			// The Vungle and AdColony mediation extras use the interstitial placement and zone IDs
			// from ADGlobal; LoadRewardedVideo builds the same request with its own IDs.
			vungleExtras.SetAllPlacements (new string[]{ ADGlobal.Ins.VungleIntersitialID });//(多个PalcementID)

			//Adcolony
			var adColonyParams = new AdColonyMediationExtras ();
			adColonyParams.SetUserId (ADGlobal.Ins.AdColonyUserID);

			adColonyParams.SetZoneId (ADGlobal.Ins.AdColonyIntersitialZoneID);

			adColonyParams.SetShowPrePopup (false);
			adColonyParams.SetShowPostPopup (false);
			adColonyParams.SetTestMode (false);

			//Fixed AD SDK 3.5.0
			adColonyParams.SetGDPRRequired (true);
			adColonyParams.SetGDPRConsentString ("1"); //连网即可

			AdRequest request = new AdRequest.Builder ()
				.AddMediationExtras (adColonyParams)
				.AddMediationExtras (vungleExtras)
				.Build ();

			// The flag is raised just before LoadAd, so a second call made before any callback
			// arrives returns early.
			_isInterstitialLoading=true;
			_interstitial.LoadAd (request);

		}

		/// <summary>
		/// Is Interstitial Ready.
		/// </summary>
		/// <returns><c>true</c>, if interstitial ready was ised, <c>false</c> otherwise.</returns>
		public override bool IsInterstitialReady ()
		{
			return _interstitial.IsLoaded ();
		}

		/// <summary>
		/// Show Interstitial.
		/// </summary>
		public override void ShowInterstitial ()
		{
			if (_isInterstitialShowing) {
				ADDebug.Log ("Interstitial IsShowing");
				return;
			}

			// A wait left over from an earlier call is cancelled and replaced, so several quick
			// calls lead to a single Show.
			if (_interstitialCoroutine != null) {
				StopCoroutine (_interstitialCoroutine);
				_interstitialCoroutine = null;
			}
			_interstitialCoroutine = StartCoroutine (ShowInterstitialDelay ());
		}

		/// <summary>
		/// Show Interstitial Delay.
		/// </summary>
		/// <returns>The interstitial delay.</returns>
		private IEnumerator ShowInterstitialDelay ()
		{
			if (_isInterstitialShowing) {
				yield break;
			}
			// This starts a load if none is in flight and nothing is ready. The loop then polls
			// IsLoaded once per frame with no time limit and relies on the failure handler's
			// retries.
			LoadInterstitial ();
			while (!_interstitial.IsLoaded ()) {
				yield return null;
			}
			ADDebug.Log ("Interstitial Show");
			AnalysisManager.Instance.Event (EventString.AD_Interstitial_Show);
			// The flag is set before Show, so a call that arrives while the ad is opening is
			// ignored.
			_isInterstitialShowing = true;
			_interstitial.Show ();
		}

		/// <summary>
		/// Stop Interstitial.
		/// </summary>
		public override void StopInterstitial ()
		{
			ADDebug.Log ("Interstitial Stop");
			if (_interstitialCoroutine != null) {
				StopCoroutine (_interstitialCoroutine);
				_interstitialCoroutine = null;
			}
			// The showing flag is reset here too, so a new show can be requested even if
			// OnAdClosed never fires.
			_isInterstitialShowing = false;
		}

		#endregion

		#region RewardedVideo 视频广告

		/// <summary>
		/// Set Rewarded Video.
		/// </summary>
		/// <param name="unitID">Unit I.</param>
		public override void SetRewardedVideo(string unitID)
		{
            ADDebug.Log("Set RewardedVideo");

            // RewardBasedVideoAd.Instance is the SDK's single shared object, so each call to this
            // method adds another set of handlers to it.
            _rewardBasedVideo = RewardBasedVideoAd.Instance;
			_rewardedVideoID = unitID;

            _rewardBasedVideo.OnAdLoaded += (sender, args) => {
				_isRewardVideoLoading=false;
				ADDebug.Log("RewardedVideo Load Success" + "	" + _rewardBasedVideo.MediationAdapterClassName());
				//注意：OnAdLoaded回调执行非主线程
				UnityThread.executeInUpdate(()=>{
					// Analytics and the OnRewardVideoLoaded listeners run inside the queued
					// action, while the loading flag above is cleared directly in the SDK
					// callback.
					AnalysisManager.Instance.Event(EventString.AD_RewardedVideo_Load);
                    OnRewardVideoLoaded.Invoke();
				});
				
			};
			_rewardBasedVideo.OnAdFailedToLoad += (sender, args) => {               
				_isRewardVideoLoading=false;
				ADDebug.Error("RewardedVideo Load Failed : " + args.Message);

				UnityThread.executeInUpdate(()=>{
                    OnRewardVideoLoadFailed.Invoke();

					// The retry is scheduled inside the queued action, after the
					// OnRewardVideoLoadFailed listeners have been told about the failure.
					this.ExecuteDelay(()=>{
						LoadRewardedVideo();
					}, ReloadTime, true);
				});
			};
			_rewardBasedVideo.OnAdOpening += (sender, args) => {
				ADDebug.Log("RewardedVideo Open");
			};
			_rewardBasedVideo.OnAdStarted += (sender, args) =>
			{
				ADDebug.Log("RewardedVideo Started");
			};
			_rewardBasedVideo.OnAdRewarded += (sender, reward) => {
				ADDebug.Log("RewardedVideo Rewarded");

				//注意：OnAdRewarded回调执行非主线程
				UnityThread.executeInUpdate(()=>{
					AnalysisManager.Instance.Event(EventString.AD_RewardedVideo_Reward);
                    // Only this handler calls OnRewardVideo; the close handler below does not.
                    OnRewardVideo.Invoke(true);
				});
			};
			_rewardBasedVideo.OnAdClosed += (sender, args) => {
                ADDebug.Log("RewardedVideo Close");
                _isRewardVideoShowing = false;
				// The coroutine has already finished once Show was called, so only its reference
				// is dropped. The next load goes through ExecuteDelay with a zero delay instead of
				// being called directly.
				_rewardedVideoCoroutine = null;
				//重新加载
				this.ExecuteDelay(()=>{
					LoadRewardedVideo();
				},0f, true);
			};
			_rewardBasedVideo.OnAdLeavingApplication += (sender, args) =>
			{
				ADDebug.Log("RewardedVideo Leave App");
			};

			LoadRewardedVideo ();
		}

		/// <summary>
		/// Load Rewarded Video.
		/// </summary>
		/// <param name="onDone">On done.</param>
		public override void LoadRewardedVideo (Action onDone = null)
		{
			// Same two guards as in LoadInterstitial: one outstanding request at most, and no
			// request while an ad is already loaded.
			if (_isRewardVideoLoading) {
				ADDebug.Log ("RewardedVideo Is Loading");
				return;
			}
			if (_rewardBasedVideo.IsLoaded ()) {
				ADDebug.Log ("RewardedVideo IsLoaded");
				return;
			}

			ADDebug.Log ("RewardedVideo Load Start");


			//Vungle
			var vungleExtras = new VungleRewardedVideoMediationExtras ();
			vungleExtras.SetAllPlacements (new string[]{ ADGlobal.Ins.VungleRewardedVideoID });//(多个PalcementID)

			//Adcolony
			var adColonyParams = new AdColonyMediationExtras ();
			adColonyParams.SetUserId (ADGlobal.Ins.AdColonyUserID);

			adColonyParams.SetZoneId (ADGlobal.Ins.AdColonyRewardedVideoZoneID);

			adColonyParams.SetShowPrePopup (false);
			adColonyParams.SetShowPostPopup (false);
			adColonyParams.SetTestMode (false);

			//Fixed AD SDK 3.5.0
			adColonyParams.SetGDPRRequired (true);
			adColonyParams.SetGDPRConsentString ("1"); //连网即可

			AdRequest request = new AdRequest.Builder ().AddMediationExtras (adColonyParams)
				.AddMediationExtras (vungleExtras)
				.Build ();

			_isRewardVideoLoading = true;
			// The unit ID saved in SetRewardedVideo is passed with every request.
			_rewardBasedVideo.LoadAd (request, _rewardedVideoID);
		}

		/// <summary>
		/// Is Rewarded Video Ready.
		/// </summary>
		/// <returns><c>true</c>, if rewarded video ready was ised, <c>false</c> otherwise.</returns>
		public override bool IsRewardedVideoReady ()
		{
			ADDebug.Log ("RewardedVideo Load Status : " + _rewardBasedVideo.IsLoaded ());
			return _rewardBasedVideo.IsLoaded ();
		}

		/// <summary>
		/// Show Rewarded Video.
		/// </summary>
		public override void ShowRewardedVideo (Action<bool> callback)
		{
			// The callback is replaced before the showing check, so a call made while a video is
			// open still changes who receives that video's reward.
			OnRewardVideo = callback;
			if (_isRewardVideoShowing) {
				ADDebug.Log ("RewardedVideo IsShowing");
				return;
			}

			if (_rewardedVideoCoroutine != null) {
				StopCoroutine (_rewardedVideoCoroutine);
				_rewardedVideoCoroutine = null;
			}
			_rewardedVideoCoroutine = StartCoroutine (RewardedVideoDelay ());
		}

		/// <summary>
		/// Rewarded Video Delay.
		/// </summary>
		/// <returns>The video delay.</returns>
		private IEnumerator RewardedVideoDelay ()
		{
			if (_isRewardVideoShowing) {
				yield break;
			}
			LoadRewardedVideo ();
			// Same per-frame polling as the interstitial path; the failure handler keeps reloading
			// in the meantime.
			while (!_rewardBasedVideo.IsLoaded()) {
				yield return null;
			}
			ADDebug.Log ("RewardedVideo Show ");
            AnalysisManager.Instance.Event(EventString.AD_RewardedVideo_Show);
            _isRewardVideoShowing = true;
			_rewardBasedVideo.Show ();
		}

		/// <summary>
		/// Stop Rewarded Video.
		/// </summary>
		public override void StopRewardedVideo ()
		{
			ADDebug.Log ("RewardedVideo Stop");
			if (_rewardedVideoCoroutine != null) {
				StopCoroutine (_rewardedVideoCoroutine);
				_rewardedVideoCoroutine = null;
			}
			// Cancels a pending wait and resets the showing flag, so the next ShowRewardedVideo
			// starts fresh.
			_isRewardVideoShowing = false;
		}



		#endregion

	}
}
