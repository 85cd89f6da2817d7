/*
 * When a Player-tagged collider enters this trigger, it sets the flag GameRules checks in
 * run-or-die mode.
 */
using UnityEngine;

public class FinishArea : MonoBehaviour {
	
	private GameRules _rules;

	void Start ( ) {

		_rules = FindObjectOfType ( typeof ( GameRules ) ) as GameRules;

	}

	void OnTriggerEnter ( Collider other ) {
	
		if ( other.tag == "Player" ) {

			_rules._isSaveAreaReached = true;

		}

	}

}
