/*
 * Plays levels 1 to 3 to check how each game mode ends a stage and what it saves for StageClear,
 * then opens StageClear on staged results to check its tally. The saved modes show level 1 as
 * Cleaning, level 2 as Survival and level 3 as RunorDie, and all results pass through the Saved
 * store.
 */
using UnityEngine;
using Xunit;
using Saved = PreviewLabs.PlayerPrefs;

// Game modes, the HUD they drive and the stage-clear tally.
public class RulesTests : Play
{
	GameManager Manager { get { return Find<GameManager>(); } }

	[Fact]
	public void CleaningClearsAfterTheOverTimeBonusAndSavesTheStage()
	{
		Level(1);
		Manager._enemiesKilled = 5;
		Manager._enemiesFragged = 2;
		Frame();
		// Reaching the 5-kill quota stops spawning and starts the overtime window, and 10 s later
		// StageClear loads with the level score of 300 saved as the overtime bonus.
		Frame();
		Assert.False(Find<EnemySpawner>()._isSpawning);
		Assert.True(Find<GameRules>()._isOverTimeBonus);
		Manager._levelScore = 300;
		Run(9.9f);
		Assert.Equal("Level1", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("StageClear", Application.loadedLevelName);
		Assert.Equal("Cleaning", Saved.GetString("GameMode"));
		Assert.Equal(300, Saved.GetInt("StageScore"));
		Assert.Equal(300, Saved.GetInt("OverTimeBonus"));
		Assert.Equal(5, Saved.GetInt("EnemiesKilled"));
		Assert.Equal(2, Saved.GetInt("EnemiesFragged"));
		Assert.Equal(1, Saved.GetInt("LevelCleared"));
		Assert.Equal(20, Saved.GetInt("Weapon0Damage"));
	}

	[Fact]
	public void SurvivalClearsAWhileAfterDeathAndRunOrDieAtTheFinish()
	{
		Level(2);
		Run(10.5f);
		Find<PlayerStatus>()._hasArmor = false;
		Find<PlayerStatus>().ApplyDamage(100);
		// Survival clears 5 s after the player dies and saves a time bonus of 500.
		Run(4.9f);
		Assert.Equal("Level2", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("StageClear", Application.loadedLevelName);
		Assert.Equal(500, Saved.GetInt("TimeBonus"));
		Assert.Equal("Survival", Saved.GetString("GameMode"));

		Level(3);
		// Reaching z = 19 clears a RunorDie stage within 0.1 s.
		Find<PlayerStatus>().transform.position = new Vector3(0, 0, 19);
		Run(0.1f);
		Assert.Equal("StageClear", Application.loadedLevelName);
		Assert.Equal("RunorDie", Saved.GetString("GameMode"));
		Assert.Equal(11900, Saved.GetInt("TimeBonus"));
		Assert.Equal(3, Saved.GetInt("LevelCleared"));
	}

	[Fact]
	public void InSingleModeDeathIsNotHandedOn()
	{
		Level(2);
		Find<GameRules>()._gameMode = GameModes.Single;
		Find<PlayerStatus>()._hasArmor = false;
		Find<PlayerStatus>().ApplyDamage(100);
		Run(10);
		Assert.True(Manager._isPlayerDead);
		// In Single mode the death goes no further: nothing logs die, and after 10 s the level is
		// still loaded.
		Assert.False(Logged("die"));
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void TimerShowsMinutesSecondsAndTenths()
	{
		Level(2);
		Find<Timer>()._startTime = Time.time - 125.35f;
		Frame();
		// 125.35 s splits into 2 minutes, 5 seconds and 3 tenths, with the seconds not
		// zero-padded.
		Assert.Equal("Time: 2'5\"3", Obj("Timer").GetComponent<GUIText>().text);
	}

	[Fact]
	public void KillsHudShowsTheQuotaOrTheOverTimeMessage()
	{
		Level(1);
		Manager._enemiesKilled = 3;
		Frame();
		Assert.Equal("Killed Enemies: 3 / 5", Obj("EnemiesLeft").GetComponent<GUIText>().text);
		Find<GameRules>()._isOverTimeBonus = true;
		Frame();
		Assert.Equal("Stage Clear. Kill all enemies left in 10 Seconds", Obj("EnemiesLeft").GetComponent<GUIText>().text);
	}

	static void Stage(string mode)
	{
		Saved.SetString("GameMode", mode);
		Saved.SetInt("StageScore", 500);
		Saved.SetInt("EnemiesKilled", 4);
		Saved.SetInt("EnemiesFragged", 2);
		Saved.SetInt("TimeBonus", 300);
		Saved.SetInt("OverTimeBonus", 700);
		Host.Load("StageClear");
	}

	[Fact]
	public void TallyShowsALineASecondAddsTheTotalAndOpensTheShop()
	{
		Stage("RunorDie");
		// The tally adds one line per second, so at 1.05 s only the stage score shows.
		Run(1.05f);
		Assert.Equal("Stage Score: 500\n", Obj("StageClear").GetComponent<GUIText>().text);
		Run(5);
		Assert.EndsWith("Time Bonus: 300\n\nTotal Level Score: 1400\n\n", Obj("StageClear").GetComponent<GUIText>().text);
		Run(2);
		Assert.EndsWith("Global Score: 2400", Obj("StageClear").GetComponent<GUIText>().text);
		Run(5);
		Assert.Equal("Shop", Application.loadedLevelName);
	}

	[Fact]
	public void CleaningTallyAddsTheOverTimeBonusItShowsAndSeedsTheGlobalScore()
	{
		// With the store file deleted, the global score starts from nothing and ends at the level
		// total alone.
		System.IO.File.Delete(PrefsFile);
		Saved.FilePath = PrefsFile;
		Stage("Cleaning");
		Run(8);
		// Cleaning adds the 700 overtime bonus where the other modes add the 300 time bonus, which
		// is why its total is 400 higher, 1800 against 1400.
		Assert.Contains("OverTime Bonus: 700\n\nTotal Level Score: 1800", Obj("StageClear").GetComponent<GUIText>().text);
		Assert.Equal(1800, Saved.GetInt("GlobalScore"));

		Stage("Survival");
		Run(8);
		Assert.Contains("Time Bonus: 300\n\nTotal Level Score: 1400", Obj("StageClear").GetComponent<GUIText>().text);
	}
}
