/*
 * Bridges ADBase to a Java ad manager through Unity's AndroidJavaObject. One Java object is
 * obtained from the static getInstance method of the class named in
 * ADGlobal.Ins.DefaultADPackageName. It is cached in a static field and shared by every instance
 * and subclass, and the Invoke, Get, Set and static helpers all forward to it by method or field
 * name. Setup and show requests become Java calls, and results come back as strings to the public
 * OnJava methods, which compare them with CODE_SUCCESS and pass a bool to the ADBase handlers.
 */
using UnityEngine;
using System;

namespace GardeTor.AD
{
	public class ADAndroidBase : ADBase
	{
		protected static AndroidJavaObject JIns = null;

		public const string CODE_SUCCESS = "0";
		public const string CODE_FAIL = "-1";

		/// <summary>
		/// Creates the Java instance on first use; later calls from any subclass reuse the cached
		/// object.
		/// </summary>
		protected virtual AndroidJavaObject GetJavaIns ()
		{
			if (JIns != null) {
				return JIns;
			} else {
				AndroidJavaClass jClass = new AndroidJavaClass (ADGlobal.Ins.DefaultADPackageName); 
				JIns = jClass.CallStatic<AndroidJavaObject> ("getInstance");
				return JIns;
			}
		}

		protected void Invoke (string methodName)
		{
			GetJavaIns ().Call (methodName);
		}

		protected T Invoke<T> (string methodName)
		{
			return GetJavaIns ().Call<T> (methodName);
		}

		protected void Invoke (string methodName, params object[] args)
		{
			GetJavaIns ().Call (methodName, args);
		}

		protected T Invoke<T> (string methodName, params object[] args)
		{
			return GetJavaIns ().Call<T> (methodName, args);
		}

		protected T Get<T> (string fieldName)
		{
			return GetJavaIns ().Get<T> (fieldName);
		}

		protected void Set<T> (string fieldName, T value)
		{
			GetJavaIns ().Set (fieldName, value);
		}

		/// <summary>
		/// Static calls also go through the cached object, which targets the static members of its
		/// Java class.
		/// </summary>
		protected void InvokeStatic (string methodName)
		{
			GetJavaIns ().CallStatic (methodName);
		}

		protected T InvokeStatic<T> (string methodName)
		{
			return GetJavaIns ().CallStatic<T> (methodName);
		}

		protected void InvokeStatic (string methodName, params object[] args)
		{
			GetJavaIns ().CallStatic (methodName, args);
		}

		protected T InvokeStatic<T> (string methodName, params object[] args)
		{
			return GetJavaIns ().CallStatic<T> (methodName, args);
		}

		protected T GetStatic<T> (string fieldName)
		{
			return GetJavaIns ().GetStatic<T> (fieldName);
		}

		protected void SetStatic<T> (string fieldName, T value)
		{
			GetJavaIns ().SetStatic (fieldName, value);
		}

		/// <summary>
		/// Java OnInit.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void OnJavaInit (string msg)
		{
			// Only an exact "0" counts as success; any other text, including CODE_FAIL, becomes
			// false.
			OnInit (msg == CODE_SUCCESS);
		}

		/// <summary>
		/// Java OnBanner.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void OnJavaShowBanner (string msg)
		{
			OnBanner (msg == CODE_SUCCESS);
		}

		/// <summary>
		/// Java OnInterstitial.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void OnJavaShowInterstitial (string msg)
		{
			OnInterstitial (msg == CODE_SUCCESS);
		}

		/// <summary>
		/// Java OnIntegral.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void OnJavaShowIntegral (string msg)
		{
			// The message is expected as code_count: "0_3" gives success true and moreCount 3, and
			// "-1_0" gives false and 0. A message without an underscore, or with a count that is
			// not a number, throws.
			string[] results = msg.Split ('_');
			bool success = results [0] == CODE_SUCCESS;
			int moreCount = Convert.ToInt32 (results [1]);
			OnIntegral (success, moreCount);
		}
		/// <summary>
		/// Java OnVideo.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void OnJavaShowVideo (string msg)
		{
			OnVideo (msg == CODE_SUCCESS);
		}
		/// <summary>
		/// Java OnRewardedVideo.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void OnJavaShowRewardedVideo (string msg)
		{
			OnRewardVideo (msg == CODE_SUCCESS);
		}

		/// <summary>
		/// Init
		/// </summary>
		/// <param name="appID">App ID.</param>
		public override void Init (string appID)
		{
			// Base initialisation runs before the Java init call, and the Java side answers later
			// through OnJavaInit.
			base.Init (appID);

			ADDebug.Log ("init");
			Invoke ("init", appID);
		}

		public override void OnInit (bool success)
		{
			// The units are set up only when Java reports success.
			if (success) {
				SetBanner (ADGlobal.Ins.BannerID, ShowLocType.Bottom);
				SetInterstitial (ADGlobal.Ins.InterstitialID);
				SetRewardedVideo (ADGlobal.Ins.RewardedVideoID);
			}
		}

		#region Banner 横幅广告

		/// <summary>
		/// Banner Setup
		/// </summary>
		public override void SetBanner (string unitID,ShowLocType location = ShowLocType.Bottom)
		{
			// The location enum is passed to Java as its integer value.
			Invoke ("setBanner", unitID, (int)location);
		}
		/// <summary>
		/// Show Banner.
		/// </summary>
		public override void ShowBanner ()
		{
			Invoke ("showBanner");
		}
		/// <summary>
		/// On Show Banner Success
		/// </summary>
		public override void OnShowBanner (bool success)
		{
			OnBanner (success);
		}

		#endregion

		#region Interstitial 插屏广告

		public override void SetInterstitial (string unitID)
		{
			Invoke ("setInterstitial", unitID);
		}

		/// <summary>
		/// Show Interstitial.
		/// </summary>
		public override void ShowInterstitial ()
		{
			Invoke ("showInterstitial");
		}

		#endregion

		#region Integral 积分墙

		public override void SetIntegral (string unitID)
		{
			Invoke ("setIntegral", unitID);
		}

		public override void ShowIntegral ()
		{
			Invoke ("showIntegral");
		}

		#endregion

		#region Video 视频广告

		public override void SetVideo (string unitID)
		{
			Invoke ("setVideo", unitID);
		}

		public override void ShowVideo ()
		{
			Invoke ("showVideo");
		}

		#endregion

		#region RewardedVideo 激励视频

		public override void SetRewardedVideo (string unitID)
		{
           Invoke ("setRewardedVideo", unitID);
		}

        public override void ShowRewardedVideo(Action<bool> callback)
        {
            // The stored callback is what OnJavaShowRewardedVideo later calls with the result.
            OnRewardVideo = callback;
            Invoke("showRewardedVideo");
        }

		#endregion

	}
}
