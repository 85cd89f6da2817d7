/*
 * Drives the weapon HUD. Each frame it shows the selected weapon's ammo and image, then switches
 * weapons from touch buttons on Android and iPhone or the scroll wheel elsewhere.
 */
using UnityEngine;

public class WeaponSelection : MonoBehaviour {
	
	public GUITexture _previousButton, _nextButton;
	public GUIText _ammoText;
	public Texture[] _weaponImages;
	private PlayerWeapons _player;
	
	void Start ( ) {
	
		// Standalone desktop builds use the scroll wheel, so the on-screen buttons are removed
		// there.
		if ( Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer ) {

			Destroy ( _previousButton );
			Destroy ( _nextButton );

		}

		GameObject localPlayer = GameObject.FindWithTag ( "Shootpoint" );
		_player = localPlayer.GetComponent < PlayerWeapons > ( );
	
	}

	void Update ( ) {
	
		// Reloadable weapons show bullets and clips, such as 12 / 3; others show only the clip
		// count.
		if ( _player._weaponSelected._isReloadable )
			_ammoText.text = _player._weaponSelected._numberBullets + " / " + _player._weaponSelected._numberClips;
		else
			_ammoText.text = _player._weaponSelected._numberClips.ToString ( );

		// _weaponImages needs a texture for every index the selected-weapon index can take.
		guiTexture.texture = _weaponImages [ _player._weaponSelectedIndex ];

		if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ) {

			if ( Input.touchCount > 0 ) {

				foreach ( Touch t in Input.touches ) {

					if ( t.phase == TouchPhase.Began ) {

						// The next button and wheel-up pass true; the previous button and
						// wheel-down pass false.
						if ( _nextButton.HitTest ( t.position ) )
							_player.SelectWeapon ( true );

						if ( _previousButton.HitTest ( t.position ) )
							_player.SelectWeapon ( false );

					}

				}

			}

		}
		else {

			// The wheel axis must reach half a unit in a single frame to switch weapons.
			if ( Input.GetAxis ( "Mouse ScrollWheel" ) >= 0.5f )
				_player.SelectWeapon ( true );

			if ( Input.GetAxis ( "Mouse ScrollWheel" ) <= -0.5f )
				_player.SelectWeapon ( false );

		}

	}
	
}
