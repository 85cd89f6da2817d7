/*
 * Builds the ad client for banners, always returning the Android implementation wired to the given
 * listener.
 */
using GoogleMobileAds.Android;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds {
	class GoogleMobileAdsClientFactory
	{
		
		#region Banner client
		
		internal static IGoogleMobileAdsBannerClient GetGoogleMobileAdsBannerClient(IAdListener listener){
			return new AndroidBannerClient(listener);
			
		}
		
		#endregion
	}
}
