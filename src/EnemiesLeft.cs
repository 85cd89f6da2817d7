using UnityEngine;

public class EnemiesLeft : MonoBehaviour {

	GameRules _rules;
	// Use this for initialization
	void Start () {
		_rules=FindObjectOfType(typeof(GameRules)) as GameRules;
	}
	
	// Update is called once per frame
	void Update () {
		// During the over-time bonus the label shows the bonus duration instead of the kill count.
		// It is rewritten every frame.
		if(_rules._isOverTimeBonus)
		{
			guiText.text="Stage Clear. Kill all enemies left in "+_rules._overTimeDuration.ToString()+" Seconds";
		}
		else
		{
			guiText.text="Killed Enemies: "+_rules._manager._enemiesKilled.ToString()+ " / " +_rules._enemiesToKill.ToString();
		}
	}
}
