using UnityEngine;

/// <summary>
/// Prices and percentages are indexed by weapon ID, so every array needs one entry per weapon;
/// GlobalScore is the money spent here.
/// </summary>
public class NormalShop : MonoBehaviour {

	public int[] _upgradeBasePrices;
	public int[] _weaponPrices;
	public int[] _clipPrices;
	public Vector3[] _UpgradePercentages;
	public float _upgradePriceCoeficient = 2.0f;
	protected GameManager _manager;

	/// <summary>
	/// Found in Awake so it is set before any Start runs.
	/// </summary>
	void Awake ( ) {
	
		_manager = FindObjectOfType ( typeof ( GameManager ) ) as GameManager;

	}

	public void BuyWeapon ( int weaponID, int currentMoney, GUIText text ) {

		// The balance comes from the caller, so currentMoney must be the current GlobalScore; the
		// new balance saved is currentMoney minus price.
		if ( currentMoney >= _weaponPrices [ weaponID ] ) {

			//	1. Player owns the weapon.
			_manager.OwnWeapon ( weaponID );

			//	2. Deduces money from the player and updates the current money text with the current amount.
			PreviewLabs.PlayerPrefs.SetInt ( "GlobalScore", currentMoney - _weaponPrices [ weaponID ] );
			// Flush writes the new balance to storage right away rather than waiting for the game
			// to quit.
			PreviewLabs.PlayerPrefs.Flush ( );
			currentMoney = PreviewLabs.PlayerPrefs.GetInt ( "GlobalScore" );

			//	3. Lets the player know its purchase was successfull.
			text.text = "Purchase completed";


		}
		else {
		
			//	Player hasn't got enough money to buy this weapon.
			text.text = "you havent enough money to buy it";
		
		}

	}

	public void UpgradeWeapon ( int weaponID, int currentMoney, GUIText text ) {

		// Price scales with the next upgrade level, e.g. base 150 × 2.0 × (level 2 + 1) = 900; the
		// cast below drops any fraction.
		float upgradePrice = _upgradeBasePrices [ weaponID  ] * _upgradePriceCoeficient * ( PreviewLabs.PlayerPrefs.GetInt ( "Weapon" + weaponID + "UpgradeLevel" ) + 1 );

		if ( currentMoney >= upgradePrice ) {
			
			//	1.	Upgrade weapon at weaponID at the given % through Upgrade method.
			_manager.Upgrade ( weaponID, _UpgradePercentages [ weaponID ] );
			
			//	2. Deduces money from the player and updates the current money text with the current amount.
			PreviewLabs.PlayerPrefs.SetInt ( "GlobalScore", currentMoney - (int) upgradePrice );
			currentMoney = PreviewLabs.PlayerPrefs.GetInt ( "GlobalScore" );
			PreviewLabs.PlayerPrefs.Flush ( );

			//	3. Let the player know its purchase was successfull.
			text.text = "Purchase completed";
			
		}
		else {

			//	Player hasn't got enough money to buy this upgrade.
			text.text = "you havent enough money to buy it";

		}

	}

	public void BuyAmmo ( int weaponID, int currentMoney, GUIText text ) {

		if ( currentMoney >= _clipPrices [ weaponID ] ) {

			//	Buys the clip.
			_manager.BuyClip( weaponID );
			
			//	Deduces money from the player and update the current money text with the current amount.
			PreviewLabs.PlayerPrefs.SetInt ( "GlobalScore", currentMoney - _clipPrices [ weaponID ] );
			PreviewLabs.PlayerPrefs.Flush ( );
			currentMoney = PreviewLabs.PlayerPrefs.GetInt ( "GlobalScore" );

			//	Let the player know its purchase was successfull.
			text.text = "Purchase completed";

		}
		else {
		
			//	Player hasn't got enough money to buy this ammo.
			text.text = "you havent enough money to buy it";
		
		}

	}

}
