/*
 * Exercises the garage scene: first-visit seeding of the three cars' unlock, speed and colour
 * lists, browsing with wrap-around, buying a car with coins, paint colours kept per car, the
 * option panels, and the path through the environment and mode panels to the race or back home.
 * The shown car is a spawned object tagged Player, read through Car.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : Play
{
	/// <summary>
	/// Name of the texture on the car's material, such as CoupeBlue; it names both car and colour.
	/// </summary>
	static string Paint { get { return Car.GetComponent<MyVehicleProp>().vehMaterial.mainTexture.name; } }

	[Fact]
	public void FirstVisitSeedsTheCarsAndShowsTheSavedOne()
	{
		PlayerPrefs.SetInt(GameData.PREFS_PLAYER_HISCORE_TWOWAY, 70);
		Load(GameData.SCENE_GARAGE);
		Assert.Equal("1,0,0", PlayerPrefs.GetString(GameData.PREFS_VEH_UNLOCKEDSTATUS));
		Assert.Equal("5,6,7", PlayerPrefs.GetString(GameData.PREFS_VEH_SPEED));
		Assert.Equal("1,1,1", PlayerPrefs.GetString(GameData.PREFS_VEH_COLOR));
		// The first car is spawned from MyCar1, and each seeded list holds one entry per car.
		Assert.Equal("MyCar1(Clone)", Car.name);
		Assert.Equal("Coupe", Label("VehicleName"));
		Assert.Equal("0", Label("VehiclePrice"));
		Assert.Equal(0.5f, Get<Slider>("SpeedBar").value);
		Assert.Equal(0.6f, Get<Slider>("HandlingBar").value);
		Assert.Equal("70", Label("HiScoreTwoWay"));
		// The entry count reaches 1 after this first visit.
		Assert.Equal(1, Pref(GameData.PREFS_ENTRY_COUNT));
		Assert.True(Shown("GarageNextButton"));
		Assert.False(Shown("UnlockButton"));
	}

	[Fact]
	public void NextAndPreviousWrapRoundAndALockedCarShowsUnlock()
	{
		Load(GameData.SCENE_GARAGE);
		// Prev from the first car wraps to the third, Roadster, locked at 15000, so Unlock
		// replaces the Next button.
		Do("tap PrevVehicle OnClick");
		Assert.Equal("Roadster", Label("VehicleName"));
		Assert.Equal("15000", Label("VehiclePrice"));
		Assert.True(Shown("UnlockButton"));
		Assert.False(Shown("GarageNextButton"));
		Do("tap NextVehicle OnClick");
		Assert.Equal("Coupe", Label("VehicleName"));
		// Only one car tagged Player exists after browsing, so the previous car is removed.
		Assert.Single(All("Player"));
		Do("tap NextVehicle OnClick");
		Assert.Equal("Pickup", Label("VehicleName"));
	}

	[Fact]
	public void UnlockTakesThePriceOnlyWhenCoinsCoverIt()
	{
		PlayerPrefs.SetInt(GameData.PREFS_TOT_COINS, 4999);
		Load(GameData.SCENE_GARAGE);
		// ShowUnlockPopup takes the price as its argument; 4999 coins fail to cover 5000 and
		// change nothing, while 6000 pays it, leaves 1000 and opens the second car.
		Do("tap NextVehicle OnClick", "tap GarageManager ShowUnlockPopup 5000");
		Assert.Equal("5000 ?", Label("UnlockAmount"));
		Do("tap UnlockYes OnClick");
		Assert.Equal(4999, Pref(GameData.PREFS_TOT_COINS));
		Assert.True(Shown("UnlockButton"));
		PlayerPrefs.SetInt(GameData.PREFS_TOT_COINS, 6000);
		Do("tap UnlockYes OnClick", "tap GarageManager CloseUnlockPopup");
		Assert.Equal(1000, Pref(GameData.PREFS_TOT_COINS));
		Assert.Equal("1000", Label("GarageCoins"));
		Assert.Equal("1,1,0", PlayerPrefs.GetString(GameData.PREFS_VEH_UNLOCKEDSTATUS));
		Assert.True(Shown("GarageNextButton"));
		Assert.False(Shown("UnlockButton") || Shown("PanelUnlockPopup"));
	}

	[Fact]
	public void ColoursWrapRoundAndStaySavedPerCar()
	{
		Load(GameData.SCENE_GARAGE);
		Do("tap GarageManager ApplyPrevColor");
		Assert.Equal("CoupeBlack", Paint);
		Do("tap GarageManager ApplyNextColor", "tap GarageManager ApplyNextColor");
		Assert.Equal("CoupeBlue", Paint);
		Do("tap NextVehicle OnClick", "tap GarageManager ApplyNextColor");
		Assert.Equal("PickupBlue", Paint);
		Do("tap PrevVehicle OnClick");
		Assert.Equal("CoupeBlue", Paint);
		// Each car keeps its own colour index, starting at 1: Coupe went 1, 0, 1, 2 and Pickup 1,
		// 2, saved as "2,2,1"; Pickup's Prev then gives "2,1,1".
		Assert.Equal("2,2,1", PlayerPrefs.GetString(GameData.PREFS_VEH_COLOR));
		Do("tap NextVehicle OnClick", "tap GarageManager ApplyPrevColor");
		Assert.Equal("2,1,1", PlayerPrefs.GetString(GameData.PREFS_VEH_COLOR));
	}

	[Fact]
	public void OptionPanelsShowOneAtATime()
	{
		Load(GameData.SCENE_GARAGE);
		foreach (string option in new[] { "Paint", "Handling", "Speed", "ABS" })
		{
			Do("tap GarageManager On" + option + "Clicked");
			foreach (string other in new[] { "ABS", "Paint", "Handling", "Speed" })
				Assert.Equal(other == option, Shown("Panel" + other) && Shown("Selector" + other));
		}
	}

	[Fact]
	public void EnvironmentAndModePanelsLeadToTheRaceWithTheViewedCar()
	{
		Load(GameData.SCENE_GARAGE);
		Do("tap NextVehicle OnClick", "tap NextVehicle OnClick", "tap GarageManager SelectCurrentVehicle");
		Assert.Equal(3, Pref(GameData.PREFS_CUR_VEHID));
		Do("tap NextVehicle OnClick", "tap GarageManager OnGarageNextClicked");
		Assert.True(Shown("PanelEnviSel"));
		Assert.False(Shown("PanelGarage"));
		Do("tap GarageManager OnEnviBackClicked");
		Assert.True(Shown("PanelGarage"));
		Do("tap GarageManager OnGarageNextClicked", "tap GarageManager OnGameModeSelected 2");
		Assert.True(Shown("PanelGameMode"));
		Do("tap GarageManager OnGameModeBackClicked");
		Assert.True(Shown("PanelEnviSel"));
		Do("tap GarageManager OnGameModeSelected 2", "tap GarageManager OnChallengeTypeSelected 3");
		// The saved car ends as 1, the car in view after one more Next wraps from 3 to 1, not the
		// 3 chosen earlier with SelectCurrentVehicle.
		Assert.Equal((2, 3, 1), (Pref(GameData.PREFS_CUR_INF_GAMEMODEID), Pref(GameData.PREFS_CUR_INF_CHALLENGETYPE), Pref(GameData.PREFS_CUR_VEHID)));
		Assert.Equal(GameData.SCENE_LOADING_LEVEL, Application.loadedLevelName);
		Load(GameData.SCENE_GARAGE);
		Do("tap GarageManager LoadHome");
		Assert.Equal(GameData.SCENE_HOME, Application.loadedLevelName);
		Load(GameData.SCENE_GARAGE);
		Do("tap GarageManager OnGarageBackClicked");
		// Both LoadHome and the garage's back button lead to the home scene.
		Assert.Equal(GameData.SCENE_HOME, Application.loadedLevelName);
	}
}
