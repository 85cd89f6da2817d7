/*
 * Sets up and starts ads through AirScript when the component starts, and logs a string argument
 * in each handler method. Start applies the configuration first, then requests a smart wall ad,
 * shows the cached one, and starts a top banner and a 360 banner. The static SmartWall method
 * repeats the smart wall start-then-show pair without needing an instance. The handlers keep no
 * state.
 */
using UnityEngine;
public class CallAirpush : MonoBehaviour
{
	private System.IntPtr JavaClass;
	private  int BtnMyAppWall;
	private  int BtnMyIcon;
	private  int BtnBannerAd;
	private  int BtnBanner360;	
	
	System.IntPtr obj_Activity;
void Start ()
	{
		AirScript.setConfig("YOUR_APP_ID", "YOUR_API_KEY", "0", "EnableSDK", "Yes");
		AirScript.startAirSmartWallAd();
		// Showing the cached ad right after the start request is the same pair that SmartWall
		// issues.
		AirScript.showCachedAirSmartWallAd();
		AirScript.startAirBannerAdTop();

        AirScript.startAirBanner360Ad();
        

	}
	/// <summary>
	/// Being static, this can be called from other scripts without holding a CallAirpush reference.
	/// </summary>
	public static void SmartWall()
	{
		AirScript.startAirSmartWallAd();
		AirScript.showCachedAirSmartWallAd();
		
	}
	void Update ()
	{
	
	}
	//------>Call Backs
  
  private void noAdAvailableListener(string arg)
  {
        Debug.Log("Publisher Call back called:" + arg);
  }
  private void onAdCached(string arg)
  {
      Debug.Log("Publisher Call back called:" + arg);
  }
  private void onAdError(string arg)
  {
      Debug.Log("Publisher Call back called:" + arg);
  }
  private void onSDKIntegrationError(string arg)
  {
      Debug.Log("Publisher Call back called:" + arg);
  }
  private void onSmartWallAdClosed(string arg)
  {
      Debug.Log("Publisher Call back called:" + arg);
  }
  private void onSmartWallAdShowing(string arg)
  {
      Debug.Log("Publisher Call back called:" + arg);
  }
  //------>Banner Call Backs
  private void onAdClickListener(string arg)
  {
      Debug.Log("Publisher Call back called:" + arg);
  }
  private void onAdExpandedListner(string arg)
  {
      Debug.Log("Publisher Call back called:" + arg);
  }
  private void onAdLoadedListener(string arg)
  {
      Debug.Log("Publisher Call back called:" + arg);
  }
  private void onAdLoadingListener(string arg)
  {
      Debug.Log("Publisher Call back called:" + arg);
  }
  private void onCloseListener(string arg)
  {
      Debug.Log("Publisher Call back called:" + arg);

  }
  private void  onErrorListener(string arg)
  {
      Debug.Log("Publisher Call back called:" + arg);
  }
}
