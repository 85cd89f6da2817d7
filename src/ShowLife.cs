/*
 * Writes the player's life, the armor if owned, and the level score to this object's GUIText every
 * frame.
 */
using UnityEngine;

public class ShowLife : MonoBehaviour {
	
	private PlayerStatus _player;
	
	void Start ( ) {
	
		GameObject localPlayer = GameObject.FindWithTag ( "Player" );
		_player = localPlayer.GetComponent < PlayerStatus > ( );	
	
	}

	void Update ( ) {
	
		// Negative life is clamped to zero on the player status itself, not just in the text.
		if ( _player._life < 0 )
			_player._life = 0;

		guiText.text = "Life: " + _player._life;
	
		if ( _player._hasArmor ) {
		
			guiText.text += "\n Armor: " + _player._armor;	
		
		}

		guiText.text += "\n Score: " + _player._manager._levelScore;

	}
	
}
