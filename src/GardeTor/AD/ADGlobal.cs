/*
 * Holds the ad and sharing settings as a MonoBehaviour loaded from a Resources asset named
 * "ADGlobal". ADAdMob and ADAndroidBase read unit IDs, banner placement and size, mediation IDs
 * and the Java class name through Ins.
 */
using UnityEngine;

namespace GardeTor.AD
{
	public class ADGlobal : MonoBehaviour
	{
		
		static private ADGlobal _ins;
		static public ADGlobal Ins {
			get {
				// The asset is loaded on first access and cached. If no such asset exists, Ins
				// returns null and the load is tried again on the next access.
				if (_ins == null) {
					_ins = Resources.Load<ADGlobal> ("ADGlobal");
				}
				return _ins;
			}
		}

		public string AppID;
		public string BannerID;
        public ADLocation BannerLocation;
		public string InterstitialID;
		public string IntegralID;
		public string VideoID;
		public string RewardedVideoID;
		public Vector2 BannerSize;

		public string VungleIntersitialID;
		public string VungleRewardedVideoID;
		public string AdColonyUserID;
		public string AdColonyIntersitialZoneID;
		public string AdColonyRewardedVideoZoneID;

		public string ShareTitle;
		[Multiline]
		public string ShareDesc;
		[Multiline]
		public string ShareUrl;
		[Multiline]
		public string DefaultADPackageName;

        /// <summary>
        /// Defaults for a fresh component; values saved on the asset replace them when it loads.
        /// </summary>
        protected ADGlobal ()
		{
			AppID = string.Empty;
			BannerID = string.Empty;
			BannerLocation = ADLocation.Bottom;
			InterstitialID = string.Empty;
			IntegralID = string.Empty;
			VideoID = string.Empty;
			RewardedVideoID = string.Empty;
			
			VungleIntersitialID = string.Empty;
			VungleRewardedVideoID = string.Empty;
			AdColonyUserID = string.Empty;
			AdColonyIntersitialZoneID = string.Empty;
			AdColonyRewardedVideoZoneID = string.Empty;

			ShareTitle = string.Empty;
			ShareDesc = string.Empty;
			ShareUrl = string.Empty;
			// Java class that ADAndroidBase asks for its shared instance.
			DefaultADPackageName = "com.gardetor.AD.ADManager";
		}
	}




}
