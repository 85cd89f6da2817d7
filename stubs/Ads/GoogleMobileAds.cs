// Stand-in of the Google Mobile Ads plugin's banner client types (an outside service, not
// rebuilt): the Android banner client logs that it was made and shows nothing.
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Common
{
	public interface IAdListener { }
	public interface IGoogleMobileAdsBannerClient { }
}

namespace GoogleMobileAds.Android
{
	public class AndroidBannerClient : IGoogleMobileAdsBannerClient
	{
		public AndroidBannerClient(IAdListener listener) { Debug.Log("AndroidBannerClient made: no banner shown"); }
	}
}
