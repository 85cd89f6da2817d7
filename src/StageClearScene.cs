/*
 * Shows the end-of-stage summary, choosing one of three coroutines by the GameMode string saved in
 * preferences. Each coroutine appends one stat line per second to this object's GUIText and
 * computes the level total. It then adds that total to the saved GlobalScore, shows both, and
 * loads the Shop scene.
 */
using UnityEngine;
using System.Collections;

public class StageClearScene : MonoBehaviour {
	
	void Start ( )	{	
		
		// The comparisons below are exact and case-sensitive, so the stored string must match
		// RunorDie or Cleaning character for character.
		string mode = PreviewLabs.PlayerPrefs.GetString ( "GameMode" );
		
		// Any other value falls through to the survival summary.
		if ( mode == "RunorDie" )
			StartCoroutine ( "ShowRunOrDieStats" );
		else if ( mode == "Cleaning" )
			StartCoroutine ( "ShowCleaningStats" );
		else
			StartCoroutine ( "ShowSurvivalStats" );

	}

	/****		Run or Die	/****/
	IEnumerator ShowRunOrDieStats ( ) {
		// WaitForSeconds follows Time.timeScale. Lines appear at 1, 2, 3 and 4 seconds, the total
		// at 6, the global score at 8, and the Shop loads at 13.
		yield return new WaitForSeconds ( 1 );

		// Text is appended with +=, so anything already in the GUIText stays above these lines.
		guiText.text += "Stage Score: " + PreviewLabs.PlayerPrefs.GetInt ( "StageScore" );
		guiText.text += "\n";

		yield return new WaitForSeconds ( 1 );
		guiText.text += "Enemies Killed: " + PreviewLabs.PlayerPrefs.GetInt ( "EnemiesKilled" );
		guiText.text += "\n";

		yield return new WaitForSeconds ( 1 );
		guiText.text += "Enemies Fragged: " + PreviewLabs.PlayerPrefs.GetInt ( "EnemiesFragged" );
		guiText.text += "\n";

		yield return new WaitForSeconds ( 1 );
		guiText.text += "Time Bonus: " + PreviewLabs.PlayerPrefs.GetInt ( "TimeBonus" );
		guiText.text += "\n\n";

		yield return new WaitForSeconds ( 2 );

		// Kills and frags are worth 100 each. For example, stage 1200, 7 killed, 3 fragged and
		// bonus 250 give 1200 + 700 + 300 + 250 = 2450.
		int _totalLevelScore = PreviewLabs.PlayerPrefs.GetInt ( "StageScore" ) 
										+ ( PreviewLabs.PlayerPrefs.GetInt ( "EnemiesKilled" ) * 100 ) 
										+ ( PreviewLabs.PlayerPrefs.GetInt ( "EnemiesFragged" ) * 100 ) 
										+ ( PreviewLabs.PlayerPrefs.GetInt ( "TimeBonus") );

		// Without a saved GlobalScore, the level total becomes its first value; otherwise the
		// total is added to it.
		if ( PreviewLabs.PlayerPrefs.HasKey ( "GlobalScore" ) ) {

			PreviewLabs.PlayerPrefs.SetInt ( "GlobalScore", PreviewLabs.PlayerPrefs.GetInt ( "GlobalScore" ) + _totalLevelScore );

		}
		else {

			PreviewLabs.PlayerPrefs.SetInt ( "GlobalScore", _totalLevelScore );

		}

		guiText.text += "Total Level Score: " + _totalLevelScore;
		guiText.text += "\n\n";

		yield return new WaitForSeconds ( 2 );

		// GlobalScore is read after it was updated, so the shown value already includes this
		// level.
		guiText.text += "Global Score: " + PreviewLabs.PlayerPrefs.GetInt ( "GlobalScore" );

		yield return new WaitForSeconds ( 5 );

		// Loading by name requires a scene called Shop in the build.
		Application.LoadLevel ( "Shop" );
	
	}

	/****		Cleaning	/****/
	IEnumerator ShowCleaningStats ( ) {
		// Same timing, scoring and save as the run-or-die sequence; only the fourth line and the
		// total use the OverTimeBonus key.
		yield return new WaitForSeconds ( 1 );
		
		// The four stats shown here are read again from preferences to build the total.
		guiText.text += "Stage Score: " + PreviewLabs.PlayerPrefs.GetInt ( "StageScore" );
		guiText.text += "\n";
		
		yield return new WaitForSeconds ( 1 );
		guiText.text += "Enemies Killed: " + PreviewLabs.PlayerPrefs.GetInt ( "EnemiesKilled" );
		guiText.text += "\n";
		
		yield return new WaitForSeconds ( 1 );
		guiText.text += "Enemies Fragged: " + PreviewLabs.PlayerPrefs.GetInt ( "EnemiesFragged" );
		guiText.text += "\n";
		
		yield return new WaitForSeconds ( 1 );
		guiText.text += "OverTime Bonus: " + PreviewLabs.PlayerPrefs.GetInt ( "OverTimeBonus" );
		guiText.text += "\n\n";
		
		yield return new WaitForSeconds ( 2 );
		
		// Example: stage 800, 5 killed, 0 fragged and over-time bonus 400 give 800 + 500 + 0 + 400
		// = 1700.
		int _totalLevelScore = PreviewLabs.PlayerPrefs.GetInt ( "StageScore" ) 
			+ ( PreviewLabs.PlayerPrefs.GetInt ( "EnemiesKilled" ) * 100 ) 
				+ ( PreviewLabs.PlayerPrefs.GetInt ( "EnemiesFragged" ) * 100 ) 
					+ ( PreviewLabs.PlayerPrefs.GetInt ( "OverTimeBonus") );
		
		if ( PreviewLabs.PlayerPrefs.HasKey ( "GlobalScore" ) ) {
			
			// Updating before display means the global line below shows the new sum.
			PreviewLabs.PlayerPrefs.SetInt ( "GlobalScore", PreviewLabs.PlayerPrefs.GetInt ( "GlobalScore" ) + _totalLevelScore );
			
		}
		else {
			
			PreviewLabs.PlayerPrefs.SetInt ( "GlobalScore", _totalLevelScore );
			
		}
		
		guiText.text += "Total Level Score: " + _totalLevelScore;
		guiText.text += "\n\n";
		
		yield return new WaitForSeconds ( 2 );
		
		guiText.text += "Global Score: " + PreviewLabs.PlayerPrefs.GetInt ( "GlobalScore" );
		
		yield return new WaitForSeconds ( 5 );
		
		Application.LoadLevel ( "Shop" );
		
	}
	
	/****		Survival	/****/
	IEnumerator ShowSurvivalStats ( ) {
		// Survival repeats the run-or-die lines, timing and TimeBonus-based total exactly.
		yield return new WaitForSeconds ( 1 );
		
		guiText.text += "Stage Score: " + PreviewLabs.PlayerPrefs.GetInt ( "StageScore" );
		guiText.text += "\n";
		
		yield return new WaitForSeconds ( 1 );
		guiText.text += "Enemies Killed: " + PreviewLabs.PlayerPrefs.GetInt ( "EnemiesKilled" );
		guiText.text += "\n";
		
		yield return new WaitForSeconds ( 1 );
		guiText.text += "Enemies Fragged: " + PreviewLabs.PlayerPrefs.GetInt ( "EnemiesFragged" );
		guiText.text += "\n";
		
		yield return new WaitForSeconds ( 1 );
		guiText.text += "Time Bonus: " + PreviewLabs.PlayerPrefs.GetInt ( "TimeBonus" );
		guiText.text += "\n\n";
		
		yield return new WaitForSeconds ( 2 );
		
		// Example: stage 500, 10 killed, 2 fragged and time bonus 150 give 500 + 1000 + 200 + 150
		// = 1850.
		int _totalLevelScore = PreviewLabs.PlayerPrefs.GetInt ( "StageScore" ) 
			+ ( PreviewLabs.PlayerPrefs.GetInt ( "EnemiesKilled" ) * 100 ) 
				+ ( PreviewLabs.PlayerPrefs.GetInt ( "EnemiesFragged" ) * 100 ) 
					+ ( PreviewLabs.PlayerPrefs.GetInt ( "TimeBonus") );
		
		if ( PreviewLabs.PlayerPrefs.HasKey ( "GlobalScore" ) ) {
			
			PreviewLabs.PlayerPrefs.SetInt ( "GlobalScore", PreviewLabs.PlayerPrefs.GetInt ( "GlobalScore" ) + _totalLevelScore );
			
		}
		else {
			
			PreviewLabs.PlayerPrefs.SetInt ( "GlobalScore", _totalLevelScore );
			
		}
		
		guiText.text += "Total Level Score: " + _totalLevelScore;
		guiText.text += "\n\n";
		
		yield return new WaitForSeconds ( 2 );
		
		guiText.text += "Global Score: " + PreviewLabs.PlayerPrefs.GetInt ( "GlobalScore" );
		
		yield return new WaitForSeconds ( 5 );
		
		// As in the other summaries, the scene changes 13 seconds after the coroutine starts.
		Application.LoadLevel ( "Shop" );
		
	}
	
}
