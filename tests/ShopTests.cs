/*
 * Loads the Shop scene in normal or advanced form and drives OpenShop through taps and direct
 * calls, checking notices, prices and what lands in the Saved store. The balances after each
 * purchase show a starting global score of 1000. Weapon stats written through GameManager are
 * checked again once a level loads.
 */
using UnityEngine;
using Xunit;
using Saved = PreviewLabs.PlayerPrefs;

// The shop and the weapon stats kept between scenes.
public class ShopTests : Play
{
	OpenShop Shop(bool advanced)
	{
		Scenes.Register(advanced);
		Host.Load("Shop");
		Frame();
		return Find<OpenShop>();
	}

	static string Text(string name) { return Obj(name).GetComponent<GUIText>().text; }

	[Fact]
	public void ButtonsSwitchMenusSelectWeaponsShowPricesAndExit()
	{
		OpenShop shop = Shop(false);
		Assert.True(Obj("BuyButton").renderer.enabled);
		Assert.False(Obj("Weapon0Button").collider.enabled);
		Tap(100, 500);
		Assert.False(Obj("BuyButton").collider.enabled);
		Tap(400, 400);
		Assert.Equal(2, shop.weaponID);
		// Weapon 2 costs 800 and its clips 100; tapping (400, 300) clears the choice back to -1
		// and blanks the price.
		Assert.Equal("800", Text("Price"));
		Assert.Equal("100", Text("ClipPrice"));
		Tap(400, 300);
		Assert.Equal(-1, shop.weaponID);
		Assert.Equal("", Text("Price"));

		Tap(250, 500);
		Tap(100, 400);
		Assert.Equal("200", Text("Price"));
		Assert.Equal("", Text("ClipPrice"));
		Tap(100, 200);
		Assert.Equal(1, Saved.GetInt("Weapon0UpgradeLevel"));
		Frame();
		// An upgrade from level 0 costs 200, after which the next one shows 400 and the money has
		// dropped to 800.
		Assert.Equal("400", Text("Price"));
		Assert.Equal("800", Text("Money"));

		Saved.SetInt("LevelCleared", 1);
		Tap(400, 200);
		Tap(400, 500);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void NoticesHoldThenFadeAndClear()
	{
		OpenShop shop = Shop(false);
		shop.BuyingWeapon();
		Assert.Equal("no weapon selected", Text("Notice"));
		Run(1.9f);
		Assert.Equal(1f, shop._notificationText.material.color.a);
		Run(0.5f);
		// A notice keeps full alpha for about two seconds, fades, is cleared by 3.1 s, and its
		// alpha is back to 1 a frame later.
		Assert.True(shop._notificationText.material.color.a < 0.7f);
		Run(0.7f);
		Assert.Equal("", Text("Notice"));
		Frame();
		Assert.Equal(1f, shop._notificationText.material.color.a);
	}

	[Fact]
	public void NormalShopBuysWeaponsClipsAndUpgradesWithEnoughMoney()
	{
		OpenShop shop = Shop(false);
		shop.weaponID = 2;
		shop.BuyingClip();
		Assert.Equal("you havent own this weapon", Text("Notice"));
		shop.UpgradingWeapon();
		Assert.Equal("you havent own this weapon", Text("Notice"));
		shop.BuyingWeapon();
		Assert.Equal("Purchase completed", Text("Notice"));
		Assert.True(Saved.GetBool("Weapon2IsOwned"));
		Assert.Equal(200, Saved.GetInt("GlobalScore"));
		Frame();
		shop.BuyingWeapon();
		Assert.Equal("you already have this weapon", Text("Notice"));

		shop.weaponID = 1;
		shop.BuyingClip();
		Assert.Equal(3, Saved.GetInt("Weapon1Clips"));
		// Weapon 2 left 200 of the 1000, and a Weapon 1 clip costs 80, leaving 120, too little for
		// its upgrade.
		Assert.Equal(120, Saved.GetInt("GlobalScore"));
		Frame();
		shop.UpgradingWeapon();
		Assert.Equal("you havent enough money to buy it", Text("Notice"));
		Assert.Equal(0, Saved.GetInt("Weapon1UpgradeLevel"));
	}

	[Fact]
	public void AdvancedShopSellsForMoneyAndAsksBillingForInAppItems()
	{
		OpenShop shop = Shop(true);
		shop.weaponID = 2;
		shop.BuyingWeapon();
		Assert.Equal("Purchase not completed", Text("Notice"));
		Assert.False(Saved.GetBool("Weapon2IsOwned"));
		InAppBilling.AnswerPaid(true);
		shop.BuyingWeapon();
		Assert.Equal("Purchase completed", Text("Notice"));
		Assert.True(Saved.GetBool("Weapon2IsOwned"));
		// With billing answering yes the weapon is owned and the 1000 score is untouched.
		Assert.Equal(1000, Saved.GetInt("GlobalScore"));

		InAppBilling.AnswerPaid(false);
		shop.weaponID = 0;
		shop.UpgradingWeapon();
		Assert.Equal(1, Saved.GetInt("Weapon0UpgradeLevel"));
		Assert.Equal(800, Saved.GetInt("GlobalScore"));
		Saved.SetInt("Weapon0UpgradeLevel", 3);
		shop.UpgradingWeapon();
		Assert.Equal("Purchase not completed", Text("Notice"));
		// At level 3 the upgrade fails while billing answers no, even though the 800 score matches
		// the 800 price shown.
		Assert.Equal(3, Saved.GetInt("Weapon0UpgradeLevel"));
		shop.UpgradeMenu();
		Frame();
		Assert.Equal("800", Text("Price"));

		shop.isInAppPurchase = true;
		shop.weaponID = 1;
		Saved.SetBool("Weapon1IsOwned", false);
		Frame();
		shop.BuyingWeapon();
		// With isInAppPurchase set, weapon 1 still comes out of the score, taking it from 800 to
		// 400.
		Assert.Equal(400, Saved.GetInt("GlobalScore"));
		shop.BuyingClip();
		Assert.Equal(3, Saved.GetInt("Weapon1Clips"));
	}

	[Fact]
	public void WeaponStatsAreSavedUpgradedAndReadByTheNextLevel()
	{
		GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
		manager.TotalWeapons(3);
		manager.SaveWeaponStats(1, 4, 30, 0.5f, 2, true);
		manager.Upgrade(1, new Vector3(10, 20, 50));
		manager.BuyClip(1);
		manager.OwnWeapon(2);
		Saved.Flush();
		Saved.FilePath = PrefsFile;
		manager.DebugWeaponStatsData();
		// Upgrading by (10, 20, 50) turns damage 30 into 33, fire rate 0.5 into 0.4 and reload 2
		// into 1, and BuyClip takes the 4 clips to 5.
		Assert.True(Logged("Weapon1 owned: True, clips: 5, damage: 33, fire rate: 0.4, reload: 1, upgrade level: 1"));
		Assert.True(Logged("Weapon2 owned: True"));

		Level(1);
		WeaponProperties rifle = Find<PlayerWeapons>()._weaponsEquipped[1];
		Assert.Equal(33, rifle._damage);
		Assert.Equal(0.4f, rifle._fireRate, 3);
		// The next level's Rifle reads the same upgraded values.
		Assert.Equal(5, rifle._numberClips);
	}
}
