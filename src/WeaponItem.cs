/*
 * An ammo pickup that adds clips to a weapon in the PlayerWeapons on the Shootpoint object when
 * the player touches it, then destroys itself.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour {

	public int _weaponID;
	public int _clipsAmount;

	private PlayerWeapons _weaponSack;
	
	void Start ( ) {

		 GameObject localWeaponSack = GameObject.FindWithTag ( "Shootpoint" );
		_weaponSack = localWeaponSack.GetComponent < PlayerWeapons > ( );
	
	}

	void OnTriggerEnter ( Collider other ) {
	
		if ( other.tag == "Player" ) {

			// Clips go to the weapon at _weaponID, whichever weapon is currently selected.
			_weaponSack._weaponsEquipped [ _weaponID ]._numberClips += _clipsAmount;
			Destroy ( gameObject );

		}
	
	}

}
