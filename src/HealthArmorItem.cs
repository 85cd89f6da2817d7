/*
 * A pickup that raises the player's health and armor on contact, caps both, then destroys itself.
 */
using UnityEngine;

public class HealthArmorItem : MonoBehaviour {

	public int _maxHealth = 100;
	public int _maxArmor = 100;
	public int _healthUp;
	public int _armorUp;
	private PlayerStatus _status;

	void Start ( ) {
	
		GameObject localPlayer = GameObject.FindWithTag ( "Player" );
		_status = localPlayer.GetComponent < PlayerStatus > ( );

	}

	void OnTriggerEnter ( Collider other ) {

		if ( other.tag == "Player" ) {

			if ( _healthUp > 0 )
			 	_status._life += _healthUp;
			// Armor is only added when the player already has armor.
			if ( _armorUp > 0 && _status._hasArmor )
				_status._armor += _armorUp;

			// Clamp after adding: life 90 plus 25 becomes 115, which is cut to 100.
			if ( _status._life > _maxHealth )
				_status._life = _maxHealth;
			if ( _status._armor > _maxArmor )
				_status._armor = _maxArmor;

			Destroy ( gameObject );

		}

	}

}
