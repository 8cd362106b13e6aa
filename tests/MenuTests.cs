/*
 * xUnit tests that drive level1 through Play's scripted input (taps and drags in screen pixels,
 * waits in seconds, key presses) and check the start, mode, pause and game-over pages and sound
 * routing through Level, GuiScript, PlayerPrefs and the Play log. Round and Die are shared steps
 * that reach a Classic round and end it under a car. Shows clears the log and asks for a fresh
 * "show" dump, so a Play.Saw right after it sees only that dump. Dispose restores the listener
 * volume that several tests change.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : IDisposable
{
	/// <summary>
	/// Runs after each test; the start-page and mute taps leave AudioListener.volume at 0.25 or 0.
	/// </summary>
	public void Dispose() { AudioListener.volume = 1; }

	static Level L { get { return Level.GetInstance(); } }
	static GuiScript G { get { return L.guiScript; } }

	// level1 to a Classic round through the start page and mode select, the person settled.
	static void Round() { Play.Scene("level1"); Play.Do("wait 1.1", "tap 60 60", "tap 270 110", "wait 2.5"); }

	// A drag onto road A's lane, then play until a car kills the person.
	static void Die()
	{
		Play.Do("drag 230 160 230 86 0.5");
		// At most 50 steps of 0.1 s, so 5 s, stopping as soon as the state leaves Play.
		for (int i = 0; i < 50 && L.gameState == GameState.Play; i++) Play.Do("wait 0.1");
	}

	static bool Shows(string text) { Play.Log.Clear(); Play.Do("show"); return Play.Saw(text); }

	[Fact]
	public void StartPageShowsAfterOneSecondAndItsButtonsAct()
	{
		Play.Scene("level1");
		// At 0.9 s the loading renderer is still up and the start button is not; by 1.1 s that has
		// flipped.
		Play.Do("wait 0.9");
		Assert.True(Shows("renderer Loading (240,160)"));
		Assert.False(Play.Saw("button \"\" (20,20,100,100)"));
		Play.Do("wait 0.2");
		Assert.False(Shows("renderer Loading"));
		Assert.True(Play.Saw("button \"\" (20,20,100,100)"));
		Play.Do("tap 355 180");
		Assert.Equal(StartSubMode.HowTo, G.startSubMode);
		Assert.True(Shows("texture how_to"));
		Play.Do("tap 100 100");
		Assert.Equal(StartSubMode.Start, G.startSubMode);
		Play.Do("tap 295 200", "tap 240 290", "tap 450 305", "tap 55 310");
		Assert.True(Play.Log.Exists(l => l.EndsWith("OpenURL http://gamestudio.example")));
		Assert.True(Play.Saw("OpenURL http://gamestudio.example/EcoPunkRef"));
		Assert.True(Play.Saw("OpenURL http://twitter.com/gamestudio"));
		// Precision 3 compares to three decimal places, so float rounding in the stored volume
		// still passes.
		Assert.Equal(0.25f, AudioListener.volume, 3);
		Play.Do("tap 60 60", "wait 1");
		Assert.Equal(StartSubMode.Mode, G.startSubMode);
		Assert.False(Shows("renderer Score"));
	}

	[Fact]
	public void ModeSelectStartsClassicOrShowsTheLockedPage()
	{
		Play.Scene("level1");
		Play.Do("wait 1.1", "tap 60 60");
		foreach (string row in new[] { "tap 270 170", "tap 270 230" })
		{
			Play.Do(row);
			Assert.Equal(StartSubMode.Locked, G.startSubMode);
			Assert.True(Shows("texture locked_mode"));
			Play.Do("tap 100 300");
			Assert.Equal(StartSubMode.Mode, G.startSubMode);
			Assert.Equal(GameState.Start, L.gameState);
		}
		Play.Do("tap 270 110");
		Assert.Equal(GameState.Play, L.gameState);
		Assert.Equal(GameType.Classic, L.gameType);
		Play.Do("wait 1.9");
		// UnityEngine.Object converts to false once destroyed, so the menu object is gone between
		// 1.9 s and 2.1 s after the mode tap, when the score renderer appears.
		Assert.True(G.menuObject);
		Assert.False(Shows("renderer Score"));
		Play.Do("wait 0.2");
		Assert.False(G.menuObject);
		Assert.True(Shows("renderer Score"));
	}

	[Fact]
	public void CarKillsPersonThenOverPageStoresBestAndReplayResetsTheRound()
	{
		Round();
		Die();
		Assert.Equal(GameState.Over, L.gameState);
		Assert.True(Play.Saw("sound dead volume 1"));
		Assert.True(Play.Saw("sound vox_ouch"));
		int score = L.score;
		Assert.True(score > 0);
		// The game-over page takes over a second before achievements and the stored best are
		// updated.
		Play.Do("wait 1.1");
		Assert.True(Play.Saw("Updating Achievements"));
		Assert.True(L.achievementManager.achievementUnlocked[0]);
		Assert.Equal(score, PlayerPrefs.GetInt("HighScoreClassic", 0));
		Assert.Equal(score, L.highscore);
		Assert.Equal(score, G.scoreLabeler.number);
		Assert.Equal(score, G.multiLabeler.number);
		// Kept to tell a replay, which reuses this Level, from a reload, which makes a new one.
		Level level = L;
		// Raised so the check below proves the replay resets speed: at 7 plus 0.05 per item, up to
		// four collections in the first 0.1 s stay within 7.2.
		L.properties.carSpeed = 30;
		Play.Do("tap 80 270");
		Assert.True(Shows("renderer Pause"));
		Assert.True(Play.Saw("renderer Mute"));
		Assert.Same(level, L);
		Assert.Equal(GameState.Play, L.gameState);
		Assert.Equal(0, L.score);
		Assert.Equal(0, G.scoreLabeler.number);
		Assert.Equal(0, L.properties.itemsCollected);
		Assert.Equal(PersonMode.Normal, L.person.personMode);
		Assert.True(L.person.transform.position.x < -10);
		Play.Do("wait 0.1");
		Assert.InRange(L.properties.carSpeed, 7, 7.2f);
	}

	[Fact]
	public void LowerScoreKeepsTheBestOfItsTypeOnlyAndMenuReloads()
	{
		Round();
		PlayerPrefs.SetInt("HighScoreClassic", 1000);
		PlayerPrefs.SetInt("HighScoreBlitz", 1);
		Die();
		Play.Do("wait 2");
		// The seeded 1000 is out of reach, so the Classic best stays; the Blitz key shows only the
		// played type's best is written.
		Assert.InRange(L.score, 2, 999);
		Assert.Equal(1000, PlayerPrefs.GetInt("HighScoreClassic", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("HighScoreBlitz", 0));
		Assert.Equal(1000, G.multiLabeler.number);
		Level level = L;
		// The menu tap reloads after a delay: the same Level at 0.4 s, a new one in Loading by 0.6
		// s.
		Play.Do("tap 220 270", "wait 0.4");
		Assert.Same(level, L);
		Play.Do("wait 0.2");
		Assert.NotSame(level, L);
		Assert.Equal(GameState.Loading, L.gameState);
	}

	[Fact]
	public void PauseStopsTimeSlidersSetAndResumeSavesRestartReloads()
	{
		Round();
		Play.Do("key Escape");
		Assert.Equal(GameState.Pause, L.gameState);
		Play.Do("wait 0.1");
		// One step is needed before timeScale reads 0; from then Time.time stands still.
		Assert.Equal(0, Time.timeScale);
		float t = Time.time;
		Play.Do("wait 0.5");
		Assert.Equal(t, Time.time);
		// Vertical sliders 145 px high from y 75: sensitivity 100..10, the volumes 100..0.
		Play.Do("tap 113 147.5", "tap 207 104", "tap 298 133", "tap 391 162");
		// Each tap's fraction down its slider is (y - 75) / 145: 147.5 gives 0.5, so sensitivity
		// is 100 - 0.5 * 90 = 55; 104 gives 0.2, music 0.8; 133 gives 0.4, voice 0.6; 162 gives
		// 0.6, sfx 0.4.
		Assert.Equal(55f, L.sensitivity, 1);
		Assert.Equal(0.8f, SoundSystem.musicVolume, 3);
		Assert.Equal(0.6f, SoundSystem.voiceVolume, 2);
		Assert.Equal(0.4f, SoundSystem.sfxVolume, 2);
		Play.Do("tap 90 250");
		Assert.Equal(GameState.Play, L.gameState);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(55f, PlayerPrefs.GetFloat("Sensitivity", 0), 1);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("musicVolume", 0), 3);
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("voiceVolume", 0), 2);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("sfxVolume", 0), 2);
		Level level = L;
		// Restart from the pause page reloads the scene and leaves time running again.
		Play.Do("key Escape", "tap 220 250", "wait 0.2");
		Assert.NotSame(level, L);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PauseSavesSettingsOnlyOnResume()
	{
		Round();
		Play.Do("tap 20 20");
		Assert.Equal(GameState.Pause, L.gameState);
		Play.Do("tap 113 147.5", "tap 207 104");
		// Moving the sliders alone writes nothing to PlayerPrefs.
		Assert.False(PlayerPrefs.HasKey("Sensitivity"));
		Assert.False(PlayerPrefs.HasKey("musicVolume"));
		Play.Do("tap 220 250", "wait 0.2");
		Assert.False(PlayerPrefs.HasKey("Sensitivity"));
		// After the restart the unsaved slider values are gone; 25 and 0.5 are what the reloaded
		// Level starts with when no keys are stored.
		Assert.Equal(25f, L.sensitivity);
		Assert.Equal(0.5f, SoundSystem.musicVolume);
	}

	[Fact]
	public void MuteLabelTapTogglesStoredMuteAndGlyph()
	{
		Round();
		Play.Do("tap 60 20");
		Assert.Equal(1, PlayerPrefs.GetInt("Muted", 0));
		// The prefix glyph code moves between 10 and 11 with the stored flag.
		Assert.Equal(11, G.muteLabeler.prefix[0]);
		Play.Do("tap 60 20");
		Assert.Equal(0, PlayerPrefs.GetInt("Muted", 1));
		Assert.Equal(10, G.muteLabeler.prefix[0]);
	}

	[Fact]
	public void BlitzCountsDownBlinksAtFiveSweepsCarsAndEndsTheRound()
	{
		Play.Scene("level1", GameType.Blitz);
		// A 6 s timer keeps the test short; Replay 1 skips the menus and starts the round
		// directly.
		L.properties.blitzSetTimer = 6;
		PlayerPrefs.SetInt("Replay", 1);
		Play.Do("wait 1.1");
		Assert.Equal(GameState.Play, L.gameState);
		Assert.True(Shows("renderer Time (265,310) shows 6"));
		Renderer board = L.timesUpBlinker.renderer;
		Assert.False(board.enabled);
		// One second in, with 5 s left, the times-up board is showing.
		Play.Do("wait 1");
		Assert.Equal(5, L.timeLabeler.number);
		Assert.True(board.enabled);
		Play.Do("wait 5");
		Assert.Equal(GameState.TimesUp, L.gameState);
		Assert.True(L.timeLabeler.isHidden);
		Assert.True(Play.Saw("TimesUp!"));
		Assert.True(Shows("renderer EndMenu"));
		Assert.True(L.prefabManager.GetMeAnActive((int)PrefabType.Car));
		int score = L.score;
		// The times-up phase is given up to 3 s; it still adds score, then clears every car.
		for (int i = 0; i < 30 && L.gameState == GameState.TimesUp; i++) Play.Do("wait 0.1");
		Assert.Equal(GameState.Over, L.gameState);
		Assert.False(L.prefabManager.GetMeAnActive((int)PrefabType.Car));
		Assert.True(L.score > score);
	}

	[Fact]
	public void TimeBendTrafficMovesOnlyWhileThePersonMoves()
	{
		Play.Scene("level1", GameType.TimeBend);
		PlayerPrefs.SetInt("Replay", 1);
		Play.Do("wait 4");
		Transform car = L.prefabManager.GetMeAnActive((int)PrefabType.Car).transform;
		float x = car.position.x;
		Play.Do("wait 0.5");
		// With the person still, a car drifts less than 0.05 in 0.5 s; the drag then moves it 1 to
		// 5 units.
		Assert.InRange(car.position.x - x, 0, 0.05f);
		x = car.position.x;
		Play.Do("drag 230 160 300 160 0.5");
		Assert.InRange(car.position.x - x, 1, 5);
	}

	[Fact]
	public void SoundsPlayOnTheirChannelsAtTheStoredVolumes()
	{
		Play.Scene("level1");
		PlayerPrefs.SetFloat("musicVolume", 0.3f);
		PlayerPrefs.SetFloat("sfxVolume", 0.5f);
		PlayerPrefs.SetFloat("voiceVolume", 0.8f);
		Play.Do("wait 1.1", "tap 60 60", "tap 270 110", "wait 0.1");
		Assert.True(Play.Saw("sound music_bg volume 0.3"));
		Assert.True(Play.Saw("sound sfx_click2 volume 0.5"));
		Assert.True(Play.Saw("sound vox_lets_roll volume 0.8"));
		Play.Scene("level1");
		// After the tap at (35,310) the listener volume is 0, and the mode tap then logs no click
		// sound.
		Play.Do("wait 1.1", "tap 35 310", "tap 60 60");
		Assert.Equal(0, AudioListener.volume);
		Assert.False(Play.Saw("sound sfx_click2"));
	}
}
