/*
 * Plays whole scenes and checks the menu, loading screen, sound setting, pause, win and lose
 * screens by what ends up loaded, active, drawn or logged. Each test loads its own scene first, so
 * an earlier test reaches it only through saved prefs and Application.platform, which some tests
 * set to Android before loading so that the phone-only objects stay.
 */
using UnityEngine;
using Xunit;

// Menu, flow and screens.
public class FlowTests : Play
{
	[Fact]
	public void IntroLoadsTheFirstLevelAfterThreeSeconds()
	{
		Host.Load(0);
		// Checking at 2.9 s and again at 3.1 s pins the intro's three-second delay from both
		// sides.
		Run(2.9f);
		Assert.Equal(0, Application.loadedLevel);
		Run(0.2f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LoadingScreenSwapsCamerasAndDrawsTheProgress()
	{
		Host.Load(Scenes.Menu);
		LevelProgress progress = Find<LevelProgress>();
		Frame();
		Assert.True(progress.MenuCamera.activeSelf);
		Assert.False(progress.LoadingCamera.activeSelf);

		progress.SendMessage("load");
		// The camera swap shows only after the load message, and two frames later the first
		// progress label and bar have been drawn.
		Frame();
		Frame();
		Assert.True(progress.LoadingCamera.activeSelf);
		Assert.False(progress.MenuCamera.activeSelf);
		Assert.Equal("25%", GUI.labels[0]);
		Assert.Equal(75f, GUI.textures[1].width);
		Run(0.1f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void SoundButtonsTurnSoundOffAndOnAndSwapTheirIcons()
	{
		Host.Load(Scenes.Menu);
		Frame();
		GameObject on = Obj("on"), off = Obj("off");
		// The off icon is absent before the first tap, so the test follows only the on icon across
		// both taps.
		Assert.Null(off);
		Tap(720, 520);
		Assert.False(Obj("Sound").GetComponent<AudioSource>().enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.False(on.activeSelf);
		Tap(720, 520);
		Assert.True(Obj("Sound").GetComponent<AudioSource>().enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.True(on.activeSelf);
	}

	[Fact]
	public void SavedSoundOffDisablesTheSourceAndEveryChildListener()
	{
		PlayerPrefs.SetInt("sound", 0);
		Host.Load(1);
		Frame();
		Assert.False(Obj("Music").GetComponent<AudioSource>().enabled);
		// A saved 0 must silence the music source and every listener under Cameras, not just one
		// of them.
		Assert.All(Obj("Cameras").GetComponentsInChildren<AudioListener>(), l => Assert.False(l.enabled));

		// A game that never saved the setting has sound on.
		PlayerPrefs.DeleteAll();
		Host.Load(1);
		Frame();
		Assert.True(Obj("Music").GetComponent<AudioSource>().enabled);
		Assert.All(Obj("Cameras").GetComponentsInChildren<AudioListener>(), l => Assert.True(l.enabled));
	}

	[Fact]
	public void PlaystoreOpensTheDevelopersPage()
	{
		Host.Load(Scenes.Menu);
		Obj("Playstore").SendMessage("GoPlaystore");
		Assert.True(Logged("OpenURL https://play.google.com/store/apps/developer?id=TelmeTec"));
	}

	[Fact]
	public void MobileButtonsGoOffThePhones()
	{
		Host.Load(1);
		Frame();
		// Off the phones the shoot button loses its GUITexture, while loading the same level on
		// Android keeps it.
		Assert.Null(Obj("ShootButton").GetComponent<GUITexture>());

		Application.platform = RuntimePlatform.Android;
		Host.Load(1);
		Frame();
		Assert.NotNull(Obj("ShootButton").GetComponent<GUITexture>());
	}

	[Fact]
	public void PauseButtonShowsThePauseMenuAndResumeBringsPlayBack()
	{
		Application.platform = RuntimePlatform.Android;
		Level(1);
		Input.SetTouch(0, new Vector2(700, 570));
		Frame();
		Assert.True(Obj("PauseMenu").activeSelf);
		Assert.False(Find<GameController>().Gui.activeSelf);
		Assert.Equal(0f, Time.timeScale);

		Obj("GameController").SendMessage("resumeIt");
		// Resuming removes the pause menu outright rather than hiding it, and the Gui comes back
		// as time runs again.
		Assert.Null(Obj("PauseMenu"));
		Assert.True(Obj("Gui").activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void EscapeAndThePhonePauseButtonToggleThePause()
	{
		Level(1);
		GameManager manager = Find<GameManager>();
		Input.PressKey(KeyCode.Escape);
		Frame();
		Assert.True(manager._isPaused);
		Assert.Equal(0f, Time.timeScale);
		Input.PressKey(KeyCode.Escape);
		Frame();
		Assert.False(manager._isPaused);
		Assert.Equal(1f, Time.timeScale);

		Application.platform = RuntimePlatform.Android;
		Level(1);
		manager = Find<GameManager>();
		// The phone pause button flips the same paused flag as Escape and swaps its own texture to
		// the one named paused.
		Tap(770, 570);
		Assert.True(manager._isPaused);
		Assert.Equal("paused", Obj("PauseButton").GetComponent<GUITexture>().texture.name);
		Tap(770, 570);
		Assert.False(manager._isPaused);
	}

	[Fact]
	public void WinShowsTheWinMenuAndDeathTheLoseMenuThreeSecondsLater()
	{
		Level(1);
		Obj("GameController").SendMessage("win");
		Assert.True(Obj("WinMenu").activeSelf);
		Assert.Null(Obj("Gui"));

		Level(1);
		PlayerStatus player = Find<PlayerStatus>();
		player._hasArmor = false;
		player.ApplyDamage(100);
		Frame();
		Assert.NotNull(Obj("DeadPlayer(Clone)"));
		Run(2.9f);
		// The lose menu appears only after three seconds, by which time the dead-player clone is
		// gone and an ad call has been logged.
		Assert.Null(Obj("LooseMenu"));
		Run(0.2f);
		Assert.True(Obj("LooseMenu").activeSelf);
		Assert.Null(Obj("DeadPlayer(Clone)"));
		Assert.True(Logged("StartAppWrapper showAd"));
	}

	[Fact]
	public void HudTextTurnsBlue()
	{
		Level(1);
		Assert.Equal(Color.blue, Obj("Life").GetComponent<GUIText>().material.color);
	}
}
