/*
 * Tests on Play that drive the game with scripted commands sent to Do, then check scene objects,
 * labels, prefs and submitted scores. Each test starts a race, either by tapping through the
 * selection scene or by calling Race, and then checks the road, sky, traffic, close-call scoring,
 * crash results, pause flow, tutorial or ghost. Many checks depend on timing: WaitFor reports
 * whether a condition came true within a time limit, so the waits must be long enough for traffic,
 * crashes or tutorial steps to happen. Prefs set before Race act as starting state, such as stored
 * coins or an earlier high score.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : Play
{
	[Fact]
	public void TheChosenRaceStartsWithCarRoadCameraAndCounters()
	{
		Load(GameData.SCENE_ENVI);
		// The "wait 4" gives the highway scene time to load; the checks that follow expect choice
		// 1 in both lists to give the city sky, car 1 at x 2, four city road pieces and one play
		// in each play counter.
		Do("tap EnviSelManager OnGameModeSelected 1", "tap EnviSelManager OnChallengeTypeSelected 1", "wait 4");
		Assert.Equal(GameData.SCENE_HIGHWAY1, Application.loadedLevelName);
		Assert.True(Shown("SkyCity"));
		Assert.False(Shown("SkySnow") || Shown("SnowParticle") || Shown("GameTimerPanel"));
		Assert.Equal("MyCar1(Clone)", Car.name);
		Assert.Equal(new Vector3(2, 0, 0), Car.transform.position);
		Assert.Equal(new[] { "City1", "City2", "City3", "City4" }, All("envi").Select(g => g.name.Replace("(Clone)", "")));
		// The rear camera must follow the spawned car's transform.
		Assert.Same(Car.transform, Get<SmoothFollow>("RearCam").target);
		Assert.True(Shown("DriverCam"));
		Assert.False(AndroidAdMob.Client.Banner.IsVisible);
		Assert.Equal((1, 1), (Pref(GameData.PREFS_PLAYED_CNT), Pref("PREFS_PLAY_COUNT")));
	}

	[Fact]
	public void ModeAndChallengePickSkyWeatherPanelsAndRoad()
	{
		// Setting vehicle id 2 before the race gives MyCar2, so the spawned car is taken from this
		// pref.
		PlayerPrefs.SetInt(GameData.PREFS_CUR_VEHID, 2);
		Race(3, 3);
		Assert.True(Shown("SkySnow") && Shown("SnowParticle") && Shown("GameTimerPanel"));
		Assert.Equal("MyCar2(Clone)", Car.name);
		Assert.Equal(4, All("envi").Count(g => g.name.StartsWith("Snow")));
		// A second Race in the same test expects the desert sky with the score, close-call and
		// timer panels all hidden.
		Race(2, 4);
		Assert.True(Shown("SkyDesert"));
		Assert.False(Shown("ScorePanel") || Shown("CloseCallsPanel") || Shown("GameTimerPanel"));
		Assert.Equal(4, All("envi").Count(g => g.name.StartsWith("Desert")));
	}
}

public class TrafficTests : Play
{
	/// <summary>
	/// Queried again on each access, so destroyed traffic drops out of the array.
	/// </summary>
	static GameObject[] Traffic { get { return All("traffic_veh"); } }

	[Fact]
	public void AboveSpeedTwentyAWaveComesInEveryLaneAndLeavesOnceBehind()
	{
		Race(1, 1);
		Do("press Accel");
		Assert.True(WaitFor(() => Traffic.Length > 0, 10f));
		// Holding Accel alone gives a speed between 40 and 50 by the time traffic appears.
		Assert.InRange(Speed(), 40, 50);
		// One car per lane at x -6, -2, 2 and 6, each spawned between 145 and 260 units ahead.
		Assert.Equal(new[] { -6f, -2f, 2f, 6f }, Traffic.Select(t => t.transform.position.x).OrderBy(x => x));
		Assert.All(Traffic, t => Assert.InRange(t.transform.position.z, 145f, 260f));
		GameObject passing = Traffic.First(t => t.transform.position.x == -6f);
		// A destroyed Unity object compares equal to null, so this waits for the leftmost car to
		// be removed once the player is past it.
		Assert.True(WaitFor(() => passing == null, 20f));
	}

	[Fact]
	public void TwoWayTrafficComesTowardsTheCarAndHonksInItsLane()
	{
		Race(1, 2);
		// Tilting -1 after 3 seconds steers the car into the leftmost lane, x -6.
		Do("press Accel", "wait 3", "tilt -1");
		Assert.True(WaitFor(() => Traffic.Length > 0, 10f));
		// Cars left of centre face 180 degrees, towards the car, and cars on the right face 0.
		Assert.All(Traffic, t => Assert.Equal(t.transform.position.x < 0 ? 180 : 0, Mathf.RoundToInt(t.transform.eulerAngles.y)));
		Assert.Equal(-6f, Car.transform.position.x);
		GameObject oncoming = Traffic.First(t => t.transform.position.x == -6f);
		// The oncoming car in the player's lane must play its horn within 10 seconds.
		Assert.True(WaitFor(() => oncoming.GetComponent<AudioSource>().lastPlayed != null, 10f));
		Assert.Equal("TrafficHorn", oncoming.GetComponent<AudioSource>().lastPlayed.name);
	}
}

public class CloseCallTests : Play
{
	[Fact]
	public void PassingNearACarScoresTenWithLabelAndSound()
	{
		Race(1, 1);
		Do("press Accel");
		Assert.True(WaitFor(() => Label("Score") != "", 20f));
		// The first close call scores 10, the popup shows "+10" and the fifth AudioSource on
		// PlayerVFX plays CloseCall.
		Assert.Equal("10", Label("Score"));
		Assert.Equal("+10", Label("CloseCallPopup"));
		Assert.True(Shown("CloseCallPopup"));
		Assert.Equal("CloseCall", Obj("PlayerVFX").GetComponents<AudioSource>()[4].lastPlayed.name);
	}

	[Fact]
	public void OneCarCountsOnceInThreeSecondsAndTwentyInTwoWay()
	{
		Race(1, 2);
		Do("press Accel", "wait 3", "tilt 1");
		Assert.True(WaitFor(() => All("traffic_veh").Length > 0, 10f));
		Do("release Accel", "press Brake", "wait 2", "release Brake");
		GameObject detector = Obj("CloseCall");
		Collider car = Car.GetComponent<Collider>();
		// Firing the trigger twice in a row by hand counts once, and in two-way mode it is worth
		// 20.
		detector.SendMessage("OnTriggerEnter", car);
		detector.SendMessage("OnTriggerEnter", car);
		Assert.Equal("20", Label("Score"));
		Assert.Equal("+20", Label("CloseCallPopup"));
		// After 2.5 seconds the same car is still blocked; after another 0.6 seconds (3.1 in
		// total) it counts again and the score goes from 20 to 40.
		Do("wait 2.5");
		detector.SendMessage("OnTriggerEnter", car);
		Assert.Equal("20", Label("Score"));
		Do("wait 0.6");
		detector.SendMessage("OnTriggerEnter", car);
		Assert.Equal("40", Label("Score"));
	}
}

public class CrashTests : Play
{
	static GooglePlayManager PlayGames { get { return SA.Common.Pattern.Singleton<GooglePlayManager>.Instance; } }

	[Fact]
	public void ATrafficHitEndsTheRunWithScoreHiScoreLeaderboardAndCoins()
	{
		// With 100 stored coins and 500 stored for the leaderboard, a run scoring S expects S
		// coins earned, a total of 100+S, a one-way high score of S and a leaderboard submission
		// of 500+S; for example, S = 30 gives 130 coins and 530 submitted.
		PlayerPrefs.SetInt(GameData.PREFS_TOT_COINS, 100);
		PlayerPrefs.SetInt("PREFS_LB_ONE_WAY", 500);
		Race(1, 1);
		Do("press Accel");
		Assert.True(WaitFor(() => Shown("PanelResult"), 30f));
		int score = int.Parse(Label("ResultScore"));
		Assert.True(score > 0);
		Assert.Equal(score.ToString(), Label("ResultHighScore"));
		Assert.Equal(score.ToString(), Label("ResultCoinsEarned"));
		Assert.Equal((100 + score).ToString(), Label("ResultTotalCoins"));
		Assert.Equal(100 + score, Pref(GameData.PREFS_TOT_COINS));
		Assert.Equal(score, Pref(GameData.PREFS_PLAYER_HISCORE_ONEWAY));
		Assert.Equal(500 + score, PlayGames.SubmittedScores["YOUR_ONE_WAY_LEADERBOARD_ID"]);
		Assert.True(Shown("HighScoreBadge"));
		Assert.False(Shown("PanelGame"));
		// The collision spark exists right after the crash and is gone 0.3 seconds later.
		Assert.Contains(Engine.Objects, g => g.name == "CollisionSpark(Clone)");
		Do("wait 0.3");
		Assert.DoesNotContain(Engine.Objects, g => g.name == "CollisionSpark(Clone)");
	}

	[Fact]
	public void TwoWayKeepsItsOwnHiScoreAndGivesNoBadgeBelowIt()
	{
		// A two-way high score of 1000 stays above the run, so the result shows 1000 with no
		// badge, the one-way high score stays 0 and the leaderboard receives only the run score.
		PlayerPrefs.SetInt(GameData.PREFS_PLAYER_HISCORE_TWOWAY, 1000);
		Race(1, 2);
		Do("press Accel");
		Assert.True(WaitFor(() => Shown("PanelResult"), 30f));
		int score = int.Parse(Label("ResultScore"));
		// The run score is a multiple of 20 because two-way close calls are worth 20 each.
		Assert.Equal(0, score % 20);
		Assert.Equal("1000", Label("ResultHighScore"));
		Assert.False(Shown("HighScoreBadge"));
		Assert.Equal((1000, 0), (Pref(GameData.PREFS_PLAYER_HISCORE_TWOWAY), Pref(GameData.PREFS_PLAYER_HISCORE_ONEWAY)));
		Assert.Equal(score, PlayGames.SubmittedScores["YOUR_TWO_WAY_LEADERBOARD_ID"]);
	}

	[Fact]
	public void FreeRideHitSlowsAndBlinksInsteadOfEnding()
	{
		Race(1, 4);
		Do("press Accel");
		// FullBody being hidden marks the hit; the run goes on with accelFactor near 0.1, FullBody
		// is shown again within 1.3 seconds and no coins are paid.
		Assert.True(WaitFor(() => !Shown("FullBody"), 30f));
		Assert.False(Game.isGameOver || Shown("PanelResult"));
		Assert.InRange(Game.accelFactor, 0.09f, 0.11f);
		Do("release Accel", "wait 1.3");
		Assert.True(Shown("FullBody"));
		Assert.Equal(0, Pref(GameData.PREFS_TOT_COINS));
	}
}

public class PauseTests : Play
{
	/// <summary>
	/// Each test in this class starts from a first race built in the constructor.
	/// </summary>
	public PauseTests() { Race(1, 1); }

	[Fact]
	public void PauseFreezesTheRaceAndResumeRestartAndHomeCarryOn()
	{
		Do("press Accel", "wait 2", "tap GameManager OnPauseClicked");
		Assert.True(Shown("PanelPause"));
		Transform road = Obj("City1(Clone)").transform;
		float z = road.position.z;
		int speed = Speed();
		Do("wait 2");
		// While paused, the road position and the speed stay the same for 2 seconds; after
		// resuming, the road moves further towards negative z.
		Assert.Equal((z, speed), (road.position.z, Speed()));
		Do("tap GameManager OnResumeClicked");
		Assert.False(Shown("PanelPause"));
		Assert.True(road.position.z < z);
		Do("tap GameManager OnPauseClicked", "tap GameManager OnRestartClicked");
		// Restart must reset timeScale to 1 and pass through the loading scene, which gives way to
		// the highway within 2 seconds and raises the play count to 2.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameData.SCENE_LOADING_LEVEL, Application.loadedLevelName);
		Do("wait 2");
		Assert.Equal(GameData.SCENE_HIGHWAY1, Application.loadedLevelName);
		Assert.Equal(2, Pref("PREFS_PLAY_COUNT"));
		Do("tap GameManager OnPauseClicked", "tap GameManager OnHomeClicked");
		Assert.Equal((GameData.SCENE_HOME, 1f), (Application.loadedLevelName, Time.timeScale));
	}

	[Fact]
	public void TweetingPaysFiveHundredCoinsAndHidesTheButton()
	{
		// Tapping tweet outputs a tweet intent link, credits 500 coins to both the pref and the
		// result label, sets the tweeted flag and hides the button.
		Assert.Contains("twitter.com/intent/tweet?text=", Output("tap GameManager OnTwitterPostClicked"));
		Assert.Equal(500, Pref(GameData.PREFS_TOT_COINS));
		Assert.Equal("500", Label("ResultTotalCoins"));
		Assert.Equal(1, Pref("PREFS_ALREADY_TWEETED"));
		Assert.False(Obj("TweetButton").activeSelf);
	}

	[Fact]
	public void TutorialShowsItsStepsInOrderOnlyOnTheFirstRace()
	{
		// Step 1 shows at 2.5 seconds and step 2 by 6.5 seconds, and PREFS_TUTO is set by 14.5
		// seconds; a second race then shows no step 1 within 10 seconds.
		Do("wait 2.5");
		Assert.True(Shown("TutoStep1"));
		Assert.False(Shown("TutoStep2"));
		Assert.Equal("tuto1", Get<Animator>("TutoStep1").state);
		Do("wait 4");
		Assert.True(Shown("TutoStep2"));
		Assert.False(Shown("TutoStep1"));
		Assert.Equal("tuto2", Get<Animator>("TutoStep2").state);
		Do("wait 8");
		Assert.Equal(1, Pref("PREFS_TUTO"));
		Race(1, 1);
		Assert.False(WaitFor(() => Shown("TutoStep1"), 10f));
	}

	[Fact]
	public void GhostAppearsAheadAndFadesInWhileItsObjectIsActive()
	{
		Obj("GhostObj").SetActive(true);
		// After 30.1 seconds exactly one active ghost view exists, sitting near (2, 1, 60), and
		// its alpha rises from at most 0.5 to at least 0.9 within a second.
		Do("wait 30.1");
		GameObject[] views = Engine.Objects.Where(g => g.name.StartsWith("GhostView") && g.activeSelf).ToArray();
		Assert.Single(views);
		Vector3 ghost = Obj("GhostObj").transform.position;
		Assert.True((ghost - new Vector3(2, 1, 60)).magnitude < 1f);
		Assert.InRange(views[0].GetComponent<SpriteRenderer>().color.a, 0f, 0.5f);
		Do("wait 1");
		Assert.InRange(views[0].GetComponent<SpriteRenderer>().color.a, 0.9f, 1f);
	}
}
