using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// One in every level and in the shop. Keeps the stage's score and kills, pauses the game, hands the
/// player's death and the stage clear on, and keeps the weapon stats between scenes on the
/// "Weapon{id}..." keys that WeaponProperties reads.
/// </summary>
public class GameManager : MonoBehaviour {

	public GameRules _rules;
	public int _levelScore;
	public int _enemiesKilled;
	public int _enemiesFragged;
	public bool _isPaused;
	public bool _isPlayerDead;

	private int _overTimeStartScore = -1;
	private bool _isLevelCleared;

	void Awake ( ) {

		_rules = FindObjectOfType ( typeof ( GameRules ) ) as GameRules;

	}

	void Update ( ) {

		// The score when the over-time bonus starts; what is made after it is the bonus.
		if ( _rules && _rules._isOverTimeBonus && _overTimeStartScore < 0 ) {

			_overTimeStartScore = _levelScore;

		}

	}

	public void Pause ( bool pause ) {

		_isPaused = pause;

		if ( pause )
			Time.timeScale = 0;
		else
			Time.timeScale = 1;

	}

	public void Restart ( ) {

		GameController controller = FindObjectOfType ( typeof ( GameController ) ) as GameController;
		controller.loose ( );

	}

	/// <summary>
	/// GameRules calls it every frame once the stage is clear; the stage is saved and left once.
	/// </summary>
	public void LevelClear ( ) {

		if ( _isLevelCleared )
			return;

		_isLevelCleared = true;

		// A dead player saved its weapons when it died.
		PlayerWeapons weapons = FindObjectOfType ( typeof ( PlayerWeapons ) ) as PlayerWeapons;

		if ( weapons )
			weapons.SaveWeaponStats ( );

		// Every whole second under the stage's time record is worth 100 points; in Survival, where
		// the time is how long the player lived, every whole second over it.
		float secondsToRecord = _rules._timeRecord - _rules._timer._playTime;

		if ( _rules._gameMode == GameModes.Survival )
			secondsToRecord = -secondsToRecord;

		int timeBonus = 0;

		if ( secondsToRecord > 0 )
			timeBonus = (int) secondsToRecord * 100;

		int overTimeBonus = 0;

		if ( _overTimeStartScore >= 0 )
			overTimeBonus = _levelScore - _overTimeStartScore;

		PlayerPrefs.SetInt ( "StageScore", _levelScore );
		PlayerPrefs.SetInt ( "EnemiesKilled", _enemiesKilled );
		PlayerPrefs.SetInt ( "EnemiesFragged", _enemiesFragged );
		PlayerPrefs.SetInt ( "TimeBonus", timeBonus );
		PlayerPrefs.SetInt ( "OverTimeBonus", overTimeBonus );
		PlayerPrefs.SetString ( "GameMode", _rules._gameMode.ToString ( ) );
		PlayerPrefs.SetInt ( "LevelCleared", Application.loadedLevel );
		PlayerPrefs.Flush ( );

		Application.LoadLevel ( "StageClear" );

	}

	public void TotalWeapons ( int total ) {

		PlayerPrefs.SetInt ( "TotalWeapons", total );

	}

	public void SaveWeaponStats ( int weaponID, int clips, int damage, float fireRate, float reloadSpeed, bool owned ) {

		PlayerPrefs.SetInt ( "Weapon" + weaponID + "Clips", clips );
		PlayerPrefs.SetInt ( "Weapon" + weaponID + "Damage", damage );
		PlayerPrefs.SetFloat ( "Weapon" + weaponID + "FireRate", fireRate );
		PlayerPrefs.SetFloat ( "Weapon" + weaponID + "ReloadSpeed", reloadSpeed );
		PlayerPrefs.SetBool ( "Weapon" + weaponID + "IsOwned", owned );

	}

	public void OwnWeapon ( int weaponID ) {

		PlayerPrefs.SetBool ( "Weapon" + weaponID + "IsOwned", true );

	}

	public void BuyClip ( int weaponID ) {

		PlayerPrefs.SetInt ( "Weapon" + weaponID + "Clips", PlayerPrefs.GetInt ( "Weapon" + weaponID + "Clips" ) + 1 );

	}

	/// <summary>
	/// Raises the damage by percentages.x percent and shortens the time between shots by y and the
	/// reload by z percent; the upgrade level goes up by one.
	/// </summary>
	public void Upgrade ( int weaponID, Vector3 percentages ) {

		string weapon = "Weapon" + weaponID;

		PlayerPrefs.SetInt ( weapon + "Damage", (int) ( PlayerPrefs.GetInt ( weapon + "Damage" ) * ( 1 + percentages.x / 100 ) ) );
		PlayerPrefs.SetFloat ( weapon + "FireRate", PlayerPrefs.GetFloat ( weapon + "FireRate" ) * ( 1 - percentages.y / 100 ) );
		PlayerPrefs.SetFloat ( weapon + "ReloadSpeed", PlayerPrefs.GetFloat ( weapon + "ReloadSpeed" ) * ( 1 - percentages.z / 100 ) );
		PlayerPrefs.SetInt ( weapon + "UpgradeLevel", PlayerPrefs.GetInt ( weapon + "UpgradeLevel" ) + 1 );

	}

	public void DebugWeaponStatsData ( ) {

		for ( int i = 0; i < PlayerPrefs.GetInt ( "TotalWeapons" ); i ++ ) {

			string weapon = "Weapon" + i;

			Debug.Log ( weapon + " owned: " + PlayerPrefs.GetBool ( weapon + "IsOwned" ) + ", clips: " + PlayerPrefs.GetInt ( weapon + "Clips" )
				+ ", damage: " + PlayerPrefs.GetInt ( weapon + "Damage" ) + ", fire rate: " + PlayerPrefs.GetFloat ( weapon + "FireRate" )
				+ ", reload: " + PlayerPrefs.GetFloat ( weapon + "ReloadSpeed" ) + ", upgrade level: " + PlayerPrefs.GetInt ( weapon + "UpgradeLevel" ) );

		}

	}

}
