using UnityEngine;

/// <summary>
/// In-app purchase entry points take the same parameters as the NormalShop purchases.
/// </summary>
public class AdvancedShop : NormalShop {

	public void BuyInAppWeapon ( int weaponID, int currentMoney, GUIText text ) {

	}
	
	public void BuyInAppUpgrade ( int weaponID, int currentMoney, GUIText text ) {

	}

}
