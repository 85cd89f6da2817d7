/*
 * Each scene test loads the Menu scene with Host.Load and advances one Frame so the scene's
 * scripts run. It then checks either the lines gathered in Debug.logged or the items listed on the
 * Character's InvEquipment. The factory test builds its client directly, with no scene.
 */
using GoogleMobileAds;
using GoogleMobileAds.Android;
using UnityEngine;
using Xunit;

// Ads and NGUI's inventory examples, on their stand-ins and replacements.
public class AdsTests : Play
{
	[Fact]
	public void AirpushAsksForTheWallAndBannersAndHearsTheCallbacks()
	{
		Host.Load(Scenes.Menu);
		Frame();
		Assert.True(Logged("AirScript setConfig YOUR_APP_ID"));
		Assert.True(Logged("Publisher Call back called:startAirBannerAdTop: no ad available"));
		Assert.True(Logged("Publisher Call back called:startAirBanner360Ad: no ad available"));
		// The callback is counted exactly, so the smart wall callback must come twice, not just
		// once.
		Assert.Equal(2, Debug.logged.FindAll(line => line == "Publisher Call back called:startAirSmartWallAd: no ad available").Count);
	}

	[Fact]
	public void FactoryBuildsTheAndroidBannerClient()
	{
		Assert.IsType<AndroidBannerClient>(GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(null));
	}

	[Fact]
	public void EquipItemsEquipsTheListedItemsOnce()
	{
		Host.Load(Scenes.Menu);
		// The list is set before the first Frame so it is already in place when the scene first
		// runs, and ID 7 is the one expected not to resolve.
		Obj("Character").GetComponent<EquipItems>().itemIDs = new[] { 0, 2, 7 };
		Frame();
		InvEquipment equipment = Obj("Character").GetComponent<InvEquipment>();
		Assert.Equal(new[] { 0, 2 }, equipment.equippedItems.ConvertAll(item => item.id));
		Assert.InRange(equipment.equippedItems[1].itemLevel, 2, 8);
		Assert.True(Logged("Can't resolve the item ID of 7"));
		// A null here means the EquipItems component was destroyed after equipping, because a
		// destroyed component compares equal to null.
		Assert.Null(Obj("Character").GetComponent<EquipItems>());
	}

	[Fact]
	public void EquipRandomItemEquipsOneMoreOnClick()
	{
		Host.Load(Scenes.Menu);
		Frame();
		Obj("RandomItemButton").SendMessage("OnClick");
		InvEquipment equipment = Obj("Character").GetComponent<InvEquipment>();
		Assert.Equal(3, equipment.equippedItems.Count);
		InvGameItem item = equipment.equippedItems[2];
		Assert.InRange(item.itemLevel, item.baseItem.minItemLevel, item.baseItem.maxItemLevel);
	}
}
