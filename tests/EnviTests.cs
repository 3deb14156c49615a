/*
 * Exercises the environment-selection scene: hiscore and coin labels, the step from environment to
 * challenge, buying locked environments with coins, follow rewards, unlocking all, the interplay
 * with the garage's first-visit seeding, and the loading scenes that route by saved modes.
 * Preferences are written before Load so the scene reads them when it starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnviTests : Play
{
	[Fact]
	public void ChoosingAnEnvironmentAndAChallengeStartsTheLoading()
	{
		PlayerPrefs.SetInt(GameData.PREFS_PLAYER_HISCORE_ONEWAY, 120);
		PlayerPrefs.SetInt(GameData.PREFS_TOT_COINS, 300);
		Load(GameData.SCENE_ENVI);
		Assert.Equal("ONE WAY: 120", Label("OneWayHiScore"));
		Assert.Equal("TWO WAY: 0", Label("TwoWayHiScore"));
		Assert.Equal("300", Label("TotalCoins"));
		// A first visit seeds "1,0,0": only environment 1 of three is open.
		Assert.Equal("1,0,0", PlayerPrefs.GetString(GameData.PREFS_ENVI_UNLOCKEDSTATUS));
		Do("tap EnviSelManager OnGameModeSelected 1");
		Assert.True(Shown("PanelChallengeSel"));
		Assert.False(Shown("PanelGameModeSel"));
		Do("tap EnviSelManager OnChallengeBackPressed");
		Assert.True(Shown("PanelGameModeSel"));
		// Picking a challenge saves both ids and moves on to the loading-level scene.
		Do("tap EnviSelManager OnGameModeSelected 1", "tap EnviSelManager OnChallengeTypeSelected 2");
		Assert.Equal(1, Pref(GameData.PREFS_CUR_INF_GAMEMODEID));
		Assert.Equal(2, Pref(GameData.PREFS_CUR_INF_CHALLENGETYPE));
		Assert.Equal(GameData.SCENE_LOADING_LEVEL, Application.loadedLevelName);
	}

	[Fact]
	public void LockedEnvironmentsAreBoughtOnlyWhenCoinsCoverThePrice()
	{
		PlayerPrefs.SetInt(GameData.PREFS_TOT_COINS, 9999);
		Load(GameData.SCENE_ENVI);
		Assert.False(Shown("EnviLock1"));
		Assert.True(Shown("EnviLock2") && Shown("EnviLock3"));
		Do("tap EnviSelManager OnGameModeSelected 2");
		// 9999 is one coin short of environment 2's price of 10000, so the not-enough panel opens;
		// one added coin makes exactly 10000, which is enough and leaves 0 after buying.
		Assert.True(Shown("PanelNotEnough"));
		Assert.False(Shown("PanelUnlockItem"));
		Do("tap EnviSelManager CloseNotEnoughPanel", "tap EnviSelManager AddCoins 1");
		Do("tap EnviSelManager OnGameModeSelected 2");
		Assert.Equal("10000 ?", Label("UnlockAmount"));
		Do("tap EnviSelManager UnlockItemConfirmation");
		Assert.Equal(0, Pref(GameData.PREFS_TOT_COINS));
		Assert.Equal("0", Label("TotalCoins"));
		Assert.False(Shown("EnviLock2") || Shown("PanelUnlockItem"));
		// Buying opens only environment 2; environment 3 keeps its lock.
		Assert.True(Shown("EnviLock3"));
		Do("tap EnviSelManager OnGameModeSelected 2");
		Assert.True(Shown("PanelChallengeSel"));
	}

	[Fact]
	public void FollowingPaysFiveHundredCoinsAndHidesTheButton()
	{
		Load(GameData.SCENE_ENVI);
		Assert.Contains(GameData.twitterURL, Output("tap EnviSelManager OnTwitterFollowClicked"));
		Assert.Contains(GameData.fbURL, Output("tap EnviSelManager OnFacebookFollowClicked"));
		// Each follow prints its page through OpenURL and pays 500, so two follows from zero give
		// 1000.
		Assert.Equal(1000, Pref(GameData.PREFS_TOT_COINS));
		Assert.Equal("1000", Label("TotalCoins"));
		Assert.False(Shown("TwitterFollowButton") || Shown("FacebookFollowButton"));
		Assert.Equal((1, 1), (Pref(GameData.PREFS_TWITTER_FOLLOWED), Pref(GameData.PREFS_FACEBOOK_FOLLOWED)));
	}

	[Fact]
	public void UnlockAllOpensEveryEnvironment()
	{
		Load(GameData.SCENE_ENVI);
		Do("tap EnviSelManager UnlockAllIAPElements");
		Assert.False(Shown("EnviLock2") || Shown("EnviLock3"));
		Do("tap EnviSelManager OnGameModeSelected 3");
		Assert.True(Shown("PanelChallengeSel"));
	}

	[Fact]
	public void EnvironmentsOpenAfterTheGarage()
	{
		Load(GameData.SCENE_GARAGE);
		Load(GameData.SCENE_ENVI);
		// Visiting the garage first leaves environment 2 locked, and the garage still shows Coupe
		// on a second visit.
		Assert.True(Shown("EnviLock2"));
		Load(GameData.SCENE_GARAGE);
		Assert.Equal("Coupe", Label("VehicleName"));
	}

	[Fact]
	public void GarageOpensAfterTheEnvironments()
	{
		Load(GameData.SCENE_ENVI);
		Load(GameData.SCENE_GARAGE);
		Assert.Equal("Coupe", Label("VehicleName"));
		// Vehicle status is seeded to "1,0,0" even when the environment scene was visited first.
		Assert.Equal("1,0,0", PlayerPrefs.GetString(GameData.PREFS_VEH_UNLOCKEDSTATUS));
	}

	[Fact]
	public void LoadersFollowTheSavedModes()
	{
		Load(GameData.SCENE_LOADING_GAMEMODE);
		Player.Wait(2f);
		// With nothing saved the mode loader goes to the garage after two seconds; with
		// MODE_CHALLENGES saved it goes to the challenges scene.
		Assert.Equal(GameData.SCENE_GARAGE, Application.loadedLevelName);
		Assert.Equal("0", Get<Text>("MenuCoins").text);
		PlayerPrefs.SetInt(GameData.PREFS_GAME_MODE, GameData.MODE_CHALLENGES);
		Load(GameData.SCENE_LOADING_GAMEMODE);
		Player.Wait(2f);
		Assert.Equal(GameData.SCENE_CHALLENGES, Application.loadedLevelName);
		PlayerPrefs.SetInt(GameData.PREFS_CUR_INF_GAMEMODEID, 3);
		Load(GameData.SCENE_LOADING_LEVEL);
		// Saved environment id 3 shows the ModeSnow image, and the level loader then opens
		// SCENE_HIGHWAY1.
		Assert.Equal("ModeSnow", Get<Image>("ModeImage").sprite.name);
		Player.Wait(2f);
		Assert.Equal(GameData.SCENE_HIGHWAY1, Application.loadedLevelName);
	}
}
