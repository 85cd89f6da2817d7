/*
 * Drives a weapon shop screen: Menu, BuyMenu and UpgradeMenu show or hide button groups and tag
 * weapon buttons with the active menu, while Update polls the saved GlobalScore, refreshes prices
 * for weaponID, fades notifications and activates the ShopButton under a finished touch. Purchase
 * methods check saved ownership, then PurchasingItem routes a code to the NormalShop or
 * AdvancedShop chosen by _isAdvancedShop.
 */
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class OpenShop : MonoBehaviour {

	public GameObject[] _mainMenuShopButtons;
	public GameObject[] _weaponButtons;
	public GameObject[] _buyShopButtons;
	public GameObject[] _upgradeButtons;
	public GUIText _notificationText;
	public GUIText _totalCurrencyText;
	public GUIText _priceText1;
	public GUIText _priceText2;
	
	public bool _isAdvancedShop;
	/// <summary>
	/// At upgrade levels below this the advanced shop uses its regular upgrade; at or above it
	/// UpgradingWeapon takes the in-app upgrade path.
	/// </summary>
	public int _maxFreeWeaponUpgrade = 3;
	public bool isInAppPurchase;
	
	/// <summary>
	/// Seconds a notification stays fully visible before Notificate starts fading it.
	/// </summary>
	public float _notificationDuration;
	
	private int _currentMoney;
	private float _time;
	
	private GameManager _manager;
	
	public AdvancedShop _advancedShop;
	public NormalShop _normalShop;
	
	/// <summary>
	/// Selected weapon, or -1 for none; a value of 0 or more must index _weaponButtons and the
	/// active shop's price arrays.
	/// </summary>
	public int weaponID = -1;

	
	// Use this for initialization
	void Start () {
		_manager = FindObjectOfType(typeof(GameManager)) as GameManager;
		
		// Only the shop matching _isAdvancedShop is looked up; the other field keeps its Inspector
		// value.
		if(_isAdvancedShop)
			_advancedShop = FindObjectOfType(typeof(AdvancedShop)) as AdvancedShop;
		else
			_normalShop = FindObjectOfType(typeof(NormalShop)) as NormalShop;
		
		Menu();
		
		_manager.DebugWeaponStatsData();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Re-read every frame, so the label and _currentMoney follow the saved GlobalScore with at
		// most one frame of lag.
		_currentMoney = PlayerPrefs.GetInt("GlobalScore");
		_totalCurrencyText.text = _currentMoney.ToString();
		
		if(weaponID >= 0)
		{
			// The button's _menu tag, set by BuyMenu or UpgradeMenu, picks which prices show:
			// weapon and clip prices here.
			if(_weaponButtons[weaponID].GetComponent<ShopButton>()._menu == ShopMenu.buyweaponmenu)
			{
				if(_isAdvancedShop)
				{
					_priceText1.text = _advancedShop._weaponPrices[weaponID].ToString();
					_priceText2.text = _advancedShop._clipPrices[weaponID].ToString();
				}
				else
				{
					_priceText1.text = _normalShop._weaponPrices[weaponID].ToString();
					_priceText2.text = _normalShop._clipPrices[weaponID].ToString();
				}
			}
			
			if(_weaponButtons[weaponID].GetComponent<ShopButton>()._menu == ShopMenu.upgrademenu)
			{
				if(_isAdvancedShop)
				{
					// Advanced price also uses the next level, e.g. 100 * 2 * (2 + 1) = 600.
					_priceText1.text = (_advancedShop._upgradeBasePrices[weaponID] * _advancedShop._upgradePriceCoeficient * (PlayerPrefs.GetInt("Weapon" + weaponID + "UpgradeLevel") + 1)).ToString();
					_priceText2.text = string.Empty;
				}
				else
				{
					// Same level-scaled formula as the advanced shop; at upgrade level 0 the price
					// is just base times coefficient.
					_priceText1.text = (_normalShop._upgradeBasePrices[weaponID] * _normalShop._upgradePriceCoeficient * (PlayerPrefs.GetInt("Weapon" + weaponID + "UpgradeLevel") + 1)).ToString();
					_priceText2.text = string.Empty;
				}
			}
		}
		else
		{
			_priceText1.text = string.Empty;
			_priceText2.text = string.Empty;
		}
		
		// Any non-empty message starts the timed fade; once Notificate clears it, the label is
		// reset to opaque white for the next message.
		if(_notificationText.text != string.Empty)
		{
			Notificate();
		}
		else
		{
			_notificationText.material.color = Color.white;
		}
		
		// Only the first touch is checked, and only as it ends, so one tap activates a button
		// once.
		if(Input.touches.Length > 0)
		{
			Touch myTouch = Input.touches[0];
			
			if(myTouch.phase == TouchPhase.Ended)
			{
				RaycastHit hit;
				Ray ray = camera.ScreenPointToRay(new Vector3(myTouch.position.x, myTouch.position.y,0));
				 
				if(Physics.Raycast(ray, out hit))
				{
					hit.collider.gameObject.GetComponent<ShopButton>().Activate();
				}
			}
		}
	
	}
	
	public void Menu()
	{
		for(int i = 0; i < _mainMenuShopButtons.Length; i++)
		{
			_mainMenuShopButtons[i].renderer.enabled = true;
			_mainMenuShopButtons[i].collider.enabled = true;
		}
		
		for(int i = 0; i < _weaponButtons.Length; i++)
		{
			_weaponButtons[i].renderer.enabled = false;
			_weaponButtons[i].collider.enabled = false;
		}
		
		for(int i = 0; i < _buyShopButtons.Length; i++)
		{
			_buyShopButtons[i].renderer.enabled = false;
			_buyShopButtons[i].collider.enabled = false;
		}
		
		for(int i = 0; i < _upgradeButtons.Length; i++)
		{
			_upgradeButtons[i].renderer.enabled = false;
			_upgradeButtons[i].collider.enabled = false;
		}
		// Clearing the selection makes Update blank both price labels.
		weaponID = -1;
	}
	
	public void BuyMenu()
	{
		for(int i = 0; i < _mainMenuShopButtons.Length; i++)
		{
			_mainMenuShopButtons[i].renderer.enabled = false;
			_mainMenuShopButtons[i].collider.enabled = false;
		}
		
		for(int i = 0; i < _weaponButtons.Length; i++)
		{
			_weaponButtons[i].renderer.enabled = true;
			_weaponButtons[i].collider.enabled = true;
			// Tagging each weapon button lets Update show weapon and clip prices.
			_weaponButtons[i].GetComponent<ShopButton>()._menu = ShopMenu.buyweaponmenu;
		}
		
		for(int i = 0; i < _buyShopButtons.Length; i++)
		{
			_buyShopButtons[i].renderer.enabled = true;
			_buyShopButtons[i].collider.enabled = true;
		}
		
		for(int i = 0; i < _upgradeButtons.Length; i++)
		{
			_upgradeButtons[i].renderer.enabled = false;
			_upgradeButtons[i].collider.enabled = false;
		}
	}
	
	public void UpgradeMenu()
	{
		for(int i = 0; i < _mainMenuShopButtons.Length; i++)
		{
			_mainMenuShopButtons[i].renderer.enabled = false;
			_mainMenuShopButtons[i].collider.enabled = false;
		}
		
		for(int i = 0; i < _weaponButtons.Length; i++)
		{
			_weaponButtons[i].renderer.enabled = true;
			_weaponButtons[i].collider.enabled = true;
			_weaponButtons[i].GetComponent<ShopButton>()._menu = ShopMenu.upgrademenu;
		}
		
		for(int i = 0; i < _buyShopButtons.Length; i++)
		{
			_buyShopButtons[i].renderer.enabled = false;
			_buyShopButtons[i].collider.enabled = false;
		}
		
		for(int i = 0; i < _upgradeButtons.Length; i++)
		{
			_upgradeButtons[i].renderer.enabled = true;
			_upgradeButtons[i].collider.enabled = true;
		}
	}
	
	
	/// <summary>
	/// Per frame: counts up to _notificationDuration, then lowers alpha by deltaTime, so a fade
	/// from alpha 1 lasts about one second; at zero it clears the text and resets the timer.
	/// </summary>
	private void Notificate()
    {
        if(_time < _notificationDuration)
		{
            _time += Time.deltaTime;
		}
        else if(_notificationText.material.color.a > 0)
		{
			_notificationText.material.color = new Color(1, 1, 1, _notificationText.material.color.a - Time.deltaTime);
		}
		else
		{
			_notificationText.text = string.Empty;
			_time = 0;
        }
        
    }
	
	/// <summary>
	/// In the advanced shop, isInAppPurchase picks code 4 when set and 6 when not; the normal shop
	/// uses code 1. An owned weapon only gets a message.
	/// </summary>
	public void BuyingWeapon()
	{
		if(_isAdvancedShop && weaponID >= 0)
		{
			if(isInAppPurchase)
			{
				if (PlayerPrefs.GetBool("Weapon" + weaponID + "IsOwned"))
					_notificationText.text = "you already have this weapon";
				else
					PurchasingItem(4);
			}
			else
			{
				if (PlayerPrefs.GetBool("Weapon" + weaponID + "IsOwned"))
					_notificationText.text = "you already have this weapon";
				else
					PurchasingItem(6);
			}
		}
		else if(weaponID < 0)
			_notificationText.text = "no weapon selected";
		else
		{
			if (PlayerPrefs.GetBool("Weapon" + weaponID + "IsOwned"))
				_notificationText.text = "you already have this weapon";
			else
				PurchasingItem(1);
		}
	}
	
	/// <summary>
	/// Ammo needs the weapon owned: code 3 for the advanced shop, code 0 for the normal one.
	/// </summary>
	public void BuyingClip()
	{
		if(_isAdvancedShop && weaponID >= 0)
		{
			if(PlayerPrefs.GetBool("Weapon" + weaponID + "IsOwned"))
				PurchasingItem(3);
			else
				_notificationText.text = "you havent own this weapon";
			
		}
		else if (weaponID < 0)
			_notificationText.text = "no weapon selected";
		else
		{
			if(PlayerPrefs.GetBool("Weapon" + weaponID + "IsOwned"))
				PurchasingItem(0);
			else
				_notificationText.text = "you havent own this weapon";
		}
	}
	
	public void UpgradingWeapon()
	{
		if(_isAdvancedShop && weaponID >= 0)
		{
			if(PlayerPrefs.GetBool("Weapon" + weaponID + "IsOwned"))
			{
				// With the default limit of 3, level 2 goes to code 5 and level 3 or more to code
				// 7.
				if(PlayerPrefs.GetInt("Weapon" + weaponID + "UpgradeLevel") >= _maxFreeWeaponUpgrade)
					PurchasingItem(7);
				else
					PurchasingItem(5);
			}
			else
				_notificationText.text = "you havent own this weapon";
		}
		else if (weaponID < 0)
			_notificationText.text = "no weapon selected";
		else
		{
			if(PlayerPrefs.GetBool("Weapon" + weaponID + "IsOwned"))
				PurchasingItem(2);
			else
				_notificationText.text = "you havent own this weapon";
		}
	}
	
	/// <summary>
	/// Codes 0 to 2 call the NormalShop and 3 to 7 the AdvancedShop; any other code does nothing.
	/// Each call gets the money read in the last Update.
	/// </summary>
	private void PurchasingItem(int type)
	{
		switch(type)
		{
			case 0:
				_normalShop.BuyAmmo(weaponID, _currentMoney, _notificationText);
				break;
			case 1:
				_normalShop.BuyWeapon(weaponID, _currentMoney, _notificationText);
				break;
			case 2:
				_normalShop.UpgradeWeapon(weaponID, _currentMoney, _notificationText);
				break;
			case 3: 
				_advancedShop.BuyAmmo(weaponID, _currentMoney, _notificationText);
				break;
			case 4:
				_advancedShop.BuyWeapon(weaponID, _currentMoney, _notificationText);
				break;
			case 5:
				_advancedShop.UpgradeWeapon(weaponID, _currentMoney, _notificationText);
				break;
			case 6:
				_advancedShop.BuyInAppWeapon(weaponID, _currentMoney, _notificationText);
				break;
			case 7:
				_advancedShop.BuyInAppUpgrade(weaponID, _currentMoney, _notificationText);
				break;
		}
	}
	
	public void ExitShop()
	{
		// Loads the scene whose build index is one past the saved LevelCleared, e.g. 2 gives scene
		// 3.
		Application.LoadLevel(PlayerPrefs.GetInt("LevelCleared") + 1);
	}
}
