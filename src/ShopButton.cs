using UnityEngine;

/// <summary>
/// A shop button that OpenShop activates when a touch's camera ray hits it. A weapon button
/// (_weaponID 0 or more) selects its weapon; any other calls the OpenShop method named in _action.
/// </summary>
public class ShopButton : MonoBehaviour {

	public ShopMenu _menu;
	public int _weaponID = -1;
	public string _action;

	private OpenShop _shop;

	void Start ( ) {

		_shop = FindObjectOfType ( typeof ( OpenShop ) ) as OpenShop;

	}

	public void Activate ( ) {

		if ( _weaponID >= 0 )
			_shop.weaponID = _weaponID;
		else
			_shop.SendMessage ( _action );

	}

}
