/*
 * Checks the ads and Play Games plugin: the banner in menus and races, interstitials and Play
 * Games calls as printed on the console, the unpaid purchase answer, UpdateCoins, and a start with
 * ads already removed.
 */
using UnityEngine;
using Xunit;

public class PluginTests : Play
{
	[Fact]
	public void BannerShowsInMenusAndHidesInTheRace()
	{
		Player.Wait(3f);
		Assert.True(AndroidAdMob.Client.Banner.IsVisible);
		Race(1, 1);
		Assert.False(AndroidAdMob.Client.Banner.IsVisible);
	}

	[Fact]
	public void InterstitialsAndPlayGamesCallsReachThePlugin()
	{
		Player.Wait(0.1f);
		string shown = Output("tap MyPluginManager LoadInterstitialAd", "tap MyPluginManager ShowInterstitialAd", "tap MyPluginManager ShowAchievements", "tap MyPluginManager SubmitAchievement ACH_FIRST");
		Assert.Contains("interstitial loaded", shown);
		Assert.Contains("interstitial shown", shown);
		Assert.Contains("achievements shown", shown);
		// SubmitAchievement records the id with the Play Games manager; once disconnected,
		// leaderboard and achievement calls print nothing about Play Games.
		Assert.Contains("ACH_FIRST", SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockedAchievements);
		GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
		Assert.DoesNotContain("Play Games", Output("tap MyPluginManager ShowLeaderboards", "tap MyPluginManager ShowAchievements"));
	}

	[Fact]
	public void PurchasesAreAnsweredUnpaid()
	{
		Player.Wait(0.1f);
		string answer = Output("tap MyPluginManager InAppPurchaseItem remove_ads");
		Assert.Contains("Purchased Responce: 1 not paid", answer);
		// The purchase answer is unpaid, so the remove-ads preference stays 0.
		Assert.Equal(0, Pref(GameData.PREFS_IAP_REMADS));
	}

	[Fact]
	public void UpdateCoinsRaisesTheTotalShownInTheMenus()
	{
		PlayerPrefs.SetInt(GameData.PREFS_TOT_COINS, 20);
		MyPluginManager.UpdateCoins(100);
		Load(GameData.SCENE_ENVI);
		// UpdateCoins adds to the saved total: 20 plus 100 shows 120.
		Assert.Equal("120", Label("TotalCoins"));
	}
}

public class RemovedAdsTests : Play
{
	public RemovedAdsTests() : base(() => PlayerPrefs.SetInt(GameData.PREFS_IAP_REMADS, 1)) { }

	[Fact]
	public void NoBannerOrInterstitialOnceAdsAreRemoved()
	{
		string shown = Output("wait 3", "tap HomeManager LoadGameSel");
		// With remove-ads saved before start, neither the splash, home nor the game-select step
		// shows any ad.
		Assert.DoesNotContain("shown", shown);
		Assert.False(AndroidAdMob.Client.Banner.IsVisible);
	}
}
