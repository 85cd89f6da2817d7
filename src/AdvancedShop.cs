/*
 * Sells weapons and weapon upgrades through in-app billing rather than in-game money, reusing the
 * manager and upgrade percentages inherited from NormalShop. Each purchase is granted and the
 * preferences flushed only when the billing call returns true.
 */
using UnityEngine;

public class AdvancedShop : NormalShop {

	public void BuyInAppWeapon ( int weaponID, int currentMoney, GUIText text ) {

		//	The billing service is asked for the weapon; only a paid purchase gives it.
		if ( InAppBilling.Purchase ( "Weapon" + weaponID ) ) {

			_manager.OwnWeapon ( weaponID );
			PreviewLabs.PlayerPrefs.Flush ( );
			text.text = "Purchase completed";

		}
		else {

			text.text = "Purchase not completed";

		}

	}
	
	public void BuyInAppUpgrade ( int weaponID, int currentMoney, GUIText text ) {

		// The product name adds an Upgrade suffix, so weapon 3 asks for Weapon3Upgrade.
		if ( InAppBilling.Purchase ( "Weapon" + weaponID + "Upgrade" ) ) {

			_manager.Upgrade ( weaponID, _UpgradePercentages [ weaponID ] );
			PreviewLabs.PlayerPrefs.Flush ( );
			text.text = "Purchase completed";

		}
		else {

			text.text = "Purchase not completed";

		}

	}

}
