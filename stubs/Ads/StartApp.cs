// Stand-in of the StartApp ad service (an outside service, not rebuilt): it logs what it is asked
// and shows no ad.
using UnityEngine;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void init() { Debug.Log("StartAppWrapper init"); }
		public static void loadAd() { Debug.Log("StartAppWrapper loadAd"); }
		public static void showAd() { Debug.Log("StartAppWrapper showAd: no ad shown"); }
	}
}
