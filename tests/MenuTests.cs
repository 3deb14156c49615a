/*
 * Exercises the splash and home scenes: the splash fade and hand-off, the persistent music, sound
 * and plugin managers, clip switching, settings sliders and graphics buttons, the exit and rate
 * panels, link buttons, scrolling credits and DeleteAll. The two further classes pass preferences
 * to Play's constructor, which saves them after the reset and before the game starts, so home
 * restores them on its first start.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void SplashFadesInThenOpensHomeKeepingTheManagers()
	{
		Player.Wait(1f);
		// One second into the splash the logo is partly or fully faded in; by three seconds home
		// has loaded.
		Assert.InRange(Get<CanvasGroup>("SplashLogo").alpha, 0.1f, 1f);
		Player.Wait(2f);
		Assert.Equal(GameData.SCENE_HOME, Application.loadedLevelName);
		Do("tap HomeManager LoadGameSel", "tap EnviSelManager OnGameModeSelBackPressed");
		Assert.Equal(GameData.SCENE_HOME, Application.loadedLevelName);
		// Leaving home and coming back, then reloading the first scene, must keep exactly one of
		// each tagged manager and the same banner id, so none is created twice.
		Assert.Single(All("bgm"));
		Assert.Single(All("sfx"));
		Assert.Single(All("plug"));
		int banner = AndroidAdMob.Client.Banner.id;
		Load(Scenes.First);
		Assert.Equal(banner, AndroidAdMob.Client.Banner.id);
		Assert.Single(All("bgm"));
		Assert.Single(All("sfx"));
		Assert.Single(All("plug"));
	}

	[Fact]
	public void MusicPlaysEachClipThenStopsAndContinues()
	{
		// Three seconds takes the game past the splash into home.
		Player.Wait(3f);
		var music = Get<AudioSource>("BGMManager");
		Assert.Equal("HomeLoop", music.clip.name);
		Assert.True(music.isPlaying && music.loop);
		// Intro and result clips play once; the two loops repeat.
		foreach (var (method, clip, loop) in new[] { ("PlayGameIntroOnce", "GameIntro", false), ("PlayManiLoop", "ManiLoop", true), ("PlaySethuLoop", "SethuLoop", true), ("PlayResultClip", "Result", false) })
		{
			Do("tap BGMManager " + method);
			Assert.Equal((clip, loop), (music.clip.name, music.loop));
		}
		Do("tap BGMManager StopMusic");
		Assert.False(music.isPlaying);
		Do("tap BGMManager ContinueMusic");
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void ButtonsClickAndCoinsChime()
	{
		Player.Wait(3f);
		var sfx = Get<AudioSource>("SFXManager");
		Do("tap HomeManager ShowSettingsPanel");
		Assert.Equal("Button", sfx.lastPlayed.name);
		Do("tap HomeManager AddCoins 50");
		Assert.Equal("Coins", sfx.lastPlayed.name);
		Assert.Equal(50, Pref(GameData.PREFS_TOT_COINS));
	}

	[Fact]
	public void SlidersSetAndSaveTheVolumes()
	{
		Player.Wait(3f);
		// Each slide is followed by its change tap, after which the volume is both applied to the
		// source and saved.
		Do("tap HomeManager ShowSettingsPanel", "slide SFXSlider 0.25", "tap HomeManager SFXVolumeChange", "slide MusicSlider 0.75", "tap HomeManager BGMVolumeChange");
		Assert.Equal(0.25f, Get<AudioSource>("SFXManager").volume);
		Assert.Equal(0.75f, Get<AudioSource>("BGMManager").volume);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat(GameData.PREFS_SFX_VOL));
		Assert.Equal(0.75f, PlayerPrefs.GetFloat(GameData.PREFS_BGM_VOL));
		Do("tap HomeManager CloseSettingsPanel");
		Assert.False(Shown("PanelSettings"));
	}

	[Fact]
	public void GraphicsButtonsSetQualityFogAndColours()
	{
		Player.Wait(3f);
		Do("tap HomeManager ShowSettingsPanel");
		// Low, Med and High choose quality levels 0, 1 and 2 (Fastest, Fast, Simple), turn fog on
		// only for High and save levels 1 to 3; the pressed button turns white, and the earlier
		// ones end gray.
		foreach (var (button, quality, fog, level) in new[] { ("Low", "Fastest", false, 1), ("Med", "Fast", false, 2), ("High", "Simple", true, 3) })
		{
			Do("tap HomeManager Graphics" + button + "Button");
			Assert.Equal(quality, QualitySettings.names[QualitySettings.GetQualityLevel()]);
			Assert.Equal(fog, RenderSettings.fog);
			Assert.Equal(level, Pref(GameData.PREFS_GRAPHICS_LEVEL));
			Assert.Equal(Color.white, Get<Image>("Graphics" + button).color);
		}
		Assert.Equal(Color.gray, Get<Image>("GraphicsLow").color);
		Assert.Equal(Color.gray, Get<Image>("GraphicsMed").color);
	}

	[Fact]
	public void EscapeOpensTheExitPanelButNotOverTheRatePanel()
	{
		Player.Wait(3f);
		Do("key Escape");
		Assert.True(Shown("PanelExit"));
		Do("tap HomeManager CancelExit");
		Assert.False(Shown("PanelExit"));
		Obj("PanelRate").SetActive(true);
		// PanelRate is opened by hand here to check that Escape leaves the exit panel shut over
		// it.
		Do("key Escape");
		Assert.False(Shown("PanelExit"));
		Do("tap HomeManager CancelRateMe");
		Assert.False(Shown("PanelRate"));
		// ExitGame reaches Application.Quit, which prints that name to the console.
		Assert.Contains("Application.Quit", Output("tap HomeManager ExitGame"));
	}

	[Fact]
	public void LinksOpenTheirPagesAndRatingIsRemembered()
	{
		Player.Wait(3f);
		Assert.Contains(GameData.moreGamesUrl, Output("tap HomeManager OnMoreGamesClicked"));
		// OpenGameUrl hands its argument straight to OpenURL.
		Assert.Contains("OpenURL: https://page.example", Output("tap HomeManager OpenGameUrl https://page.example"));
		Assert.Contains(GameData.androidRatingURL, Output("tap HomeManager OnRateButtonClicked"));
		// Rating saves IS_RATED as 1 and hides the rate button.
		Assert.Equal(1, Pref(GameData.PREFS_IS_RATED));
		Assert.False(Shown("RateButton"));
		Assert.Contains("leaderboards shown", Output("tap HomeManager ShowLeaderboardButtonClicked"));
	}

	[Fact]
	public void CreditsScrollUpAndStartOver()
	{
		Player.Wait(3f);
		Do("tap HomeManager ShowSettingsPanel");
		var credits = Obj("Credits").transform;
		float start = credits.localPosition.y;
		Player.Wait(1f);
		// The credits rise about 150 units in the first second and are back within 10 of the start
		// inside nine seconds.
		Assert.InRange(credits.localPosition.y - start, 140f, 160f);
		Assert.True(WaitFor(() => credits.localPosition.y < start + 10f, 9f));
	}

	[Fact]
	public void DeleteAllWipesEverySavedPreference()
	{
		PlayerPrefs.SetInt(GameData.PREFS_TOT_COINS, 900);
		PlayerPrefs.SetInt(GameData.PREFS_IS_RATED, 1);
		Do("add DeleteAll");
		// SavedPrefs must be empty: DeleteAll clears the two preferences set above and anything
		// else saved.
		Assert.Empty(Engine.SavedPrefs);
	}
}

public class SavedSettingsTests : Play
{
	public SavedSettingsTests() : base(() =>
	{
		PlayerPrefs.SetFloat(GameData.PREFS_SFX_VOL, 0.4f);
		PlayerPrefs.SetFloat(GameData.PREFS_BGM_VOL, 0.6f);
		PlayerPrefs.SetInt(GameData.PREFS_GRAPHICS_LEVEL, 2);
		PlayerPrefs.SetInt(GameData.PREFS_IS_RATED, 1);
	}) { }

	[Fact]
	public void HomeRestoresVolumesGraphicsRatingAndShowsTheBanner()
	{
		Player.Wait(3f);
		Assert.Equal(0.4f, Get<Slider>("SFXSlider").value);
		Assert.Equal(0.6f, Get<Slider>("MusicSlider").value);
		Assert.Equal(0.4f, Get<AudioSource>("SFXManager").volume);
		Assert.Equal(0.6f, Get<AudioSource>("BGMManager").volume);
		// Saved graphics level 2 lights Med white and leaves High gray; the saved rating keeps the
		// rate button hidden.
		Assert.Equal(Color.white, Get<Image>("GraphicsMed").color);
		Assert.Equal(Color.gray, Get<Image>("GraphicsHigh").color);
		Assert.False(Shown("RateButton"));
		Assert.True(AndroidAdMob.Client.Banner.IsVisible);
	}
}

public class SwitchedOffTests : Play
{
	public SwitchedOffTests() : base(() =>
	{
		PlayerPrefs.SetInt(GameData.PREFS_MUSIC_STATE, 0);
		PlayerPrefs.SetInt(GameData.PREFS_SOUND_STATE, 0);
	}) { }

	[Fact]
	public void MusicAndSoundOffPlayNothing()
	{
		Player.Wait(3f);
		Do("tap BGMManager PlayManiLoop", "tap HomeManager ShowSettingsPanel", "tap HomeManager AddCoins 5");
		// With music and sound states saved as 0, PlayManiLoop leaves the music stopped and no
		// effect is ever played.
		Assert.False(Get<AudioSource>("BGMManager").isPlaying);
		Assert.Null(Get<AudioSource>("SFXManager").lastPlayed);
	}
}
