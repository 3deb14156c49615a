/*
 * Runs one endless-road driving session: Start reads saved settings and the chosen mode and
 * challenge, spawns the player car from Resources, and schedules GenerateTraffic to place vehicles
 * ahead of it every two seconds. The UI input callbacks move accelFactor, and Update turns it into
 * curSpeed, which also gates traffic spawning. Close calls, signal violations and popups arrive as
 * public calls from other scripts and update the counters and HUD here. GameOver turns the
 * close-call total into the result score, the saved high score, leaderboard totals and coins. All
 * persistent values live in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InfRacer_GameManager : MonoBehaviour
{
	/// <summary>
	/// Start maps only saved ids 1 to 3 onto City4Lane, Desert4Lane and Snow; the other values take
	/// effect only through the Inspector field.
	/// </summary>
	public enum InfiniteRacer_GameModes
	{
		City4Lane,
		Desert4Lane,
		Snow,
		Ghost,
		City2Lane,
		Desert2Lane
	}

	public InfiniteRacer_GameModes gameModes;

	public enum InfiniteRacer_ChallengeType
	{
		OneWay,
		TwoWay,
		Timer,
		FreeRide
	}

	public InfiniteRacer_ChallengeType challengeType;

	public enum TwoWaySide
	{
		LeftHandDriving,
		RightHandDriving
	}
	/// <summary>
	/// Mirrors the player spawn x and decides which lanes get oncoming traffic in TwoWay.
	/// </summary>
	public TwoWaySide drivingSide;
	public bool DisableTraffic = false;
	/// <summary>
	/// Selects the Resources prefab "MyCar" + VehId and the rear camera distance and height; Start
	/// overwrites it from PlayerPrefs.
	/// </summary>
	public int VehId = 1;
	/// <summary>
	/// Lane x positions. Two-lane modes read index 1 for the player and four-lane modes read index
	/// 3, so these arrays need at least 2 and 4 entries.
	/// </summary>
	public float[] TwoLanePoints;
	public float[] LanePoints;
	public GameObject[] TrafficVehs;
	public float speed = 5f;
	public float boostSpeed = 1f;
	public Vector3 initRoadPos;
	public Quaternion initRoadRot;
	public Quaternion initRot;
	public Vector3 initPos;
	public float shiftZPos = -800f;
	private Transform playerVeh;
	private bool hasMagnet = false;
	private float playerBoostSpeed = 1f;
	private int bulletCnt = 6;

	public float curSpeed = 1f;

	/// <summary>
	/// Traffic spawns this far in z ahead of the player, plus a random per-lane offset.
	/// </summary>
	private float trafficDenDist = 150f;
	private float trafficDenMinDist = 75f;
	private int coinsDblBonus = 1;
	/// <summary>
	/// GenerateTraffic skips a tick when more than this many "traffic_veh" objects exist, so up to
	/// 6 present still allows a spawn.
	/// </summary>
	private int maxTrafficVehs = 6;
	private int PtsHiSpeedBonus = 10;
	private int PtsOppLaneBonus = 10;
	private int PtsCloseCallsBonus = 10;
	private int PtsScoreBonus = 25;
	private int PtsDistBonus = 10;
	private int PtsTimerBonus = 10;
	private int PtsTrafficViolation = -100;
	private bool isRightHandDriving = true;
	private int gameModeId = 1;
	private int challengeTypeId = 1;
	public bool isReady = false;
	public GameObject PanelIntro;
	public GameObject PanelBlack;
	public GameObject PanelGame;
	public GameObject PanelResult;
	public GameObject PanelPause;
	public Texture NOSTexture;
	public float pitchMultiplier = 1f;
	public float lowPitchMin = 1f;
	public float lowPitchMax = 6f;
	public float highPitchMultiplier = 0.25f;
	public float maxRolloffDistance = 500f;
	public float dopplerLevel = 1f;
	public bool useDoppler = true;
	private float scorePts = 0;
	private float dist = 0;
	private float pitchIncr = 0.2f;
	private float carEngineSoundVal = 0.1f;
	public GameObject ButtonAccel;
	public GameObject ButtonBrake;
	public Text labelScore;
	public Text labelCloseCalls;
	public Text labelDist;
	public Text labelSpeed;
	public Text labelHiSpeedTimer;
	public Text labelOppLaneTimer;
	public Text labelGameTimer;
	public GameObject highScoreBatch;
	public Text labelResScorePts;
	public Text labelResCoinsEarned;
	public Text labelResTotCoins;
	public Text labelResHighScore;
	public Text labelInfo;
	public bool isGameOver;
	public GameObject HideObjs;
	GameObject bgmObj;
	GameObject sfxObj;
	GameObject plugObj;
	float myVolSFX = 1f;
	float myVolBGM = 1f;
	int currentWeaponId = 0;
	bool isPC = false;
	int playCnt = 0;
	public Text labelTemp;

	void Start ()
	{
		// Session counter stored separately from GameData.PREFS_PLAYED_CNT, which is incremented
		// further down.
		playCnt = PlayerPrefs.GetInt ("PREFS_PLAY_COUNT", 0);
		playCnt++;
		PlayerPrefs.SetInt ("PREFS_PLAY_COUNT", playCnt);
		bgmObj = GameObject.FindGameObjectWithTag ("bgm");
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
		plugObj = GameObject.FindGameObjectWithTag ("plug");
		VehId = PlayerPrefs.GetInt ("PREFS_CUR_VEHID", 1);
		myVolSFX = PlayerPrefs.GetFloat ("PREFS_SFX_VOL", 1.0f);
		myVolBGM = PlayerPrefs.GetFloat ("PREFS_BGM_VOL", 1.0f);
		int graphicsLevel = PlayerPrefs.GetInt ("PREFS_GRAPHICS_LEVEL", 3);
		// Fog is enabled only at the highest graphics level, 3, which is also the default.
		if (graphicsLevel == 3) {
			RenderSettings.fog = true;
		} else {
			RenderSettings.fog = false;
		}
		if (gameModes == InfiniteRacer_GameModes.City4Lane) {
			gameModeId = 1;
		} else if (gameModes == InfiniteRacer_GameModes.Desert4Lane) {
			gameModeId = 2;
		} else if (gameModes == InfiniteRacer_GameModes.Snow) {
			gameModeId = 3;
		}

		if (challengeType == InfiniteRacer_ChallengeType.OneWay) {
			challengeTypeId = 1;
		} else if (challengeType == InfiniteRacer_ChallengeType.TwoWay) {
			challengeTypeId = 2;
		} else if (challengeType == InfiniteRacer_ChallengeType.Timer) {
			challengeTypeId = 3;
		} else if (challengeType == InfiniteRacer_ChallengeType.FreeRide) {
			challengeTypeId = 4;
		}
		// The saved ids decide the session; gameModeId 2, for example, selects Desert4Lane below.
		gameModeId = PlayerPrefs.GetInt ("PREFS_CUR_INF_GAMEMODEID", 1);
		challengeTypeId = PlayerPrefs.GetInt ("PREFS_CUR_INF_CHALLENGETYPE", 1);

		// Needs gameModeId between 1 and skybox.Length; id 1 activates skybox[0].
		skybox [gameModeId - 1].SetActive (true);

		//gameMode
		if (gameModeId == 1) {
			gameModes = InfiniteRacer_GameModes.City4Lane;
			RainParticle.SetActive (false);
			SnowParticle.SetActive (false);
			GhostObj.SetActive (false);
		} else if (gameModeId == 2) {
			gameModes = InfiniteRacer_GameModes.Desert4Lane;
			RainParticle.SetActive (false);
			SnowParticle.SetActive (false);
			GhostObj.SetActive (false);
		} else if (gameModeId == 3) {
			gameModes = InfiniteRacer_GameModes.Snow;
			RainParticle.SetActive (false);
			SnowParticle.SetActive (true);
			GhostObj.SetActive (false);
		}

		//challengeType
		if (challengeTypeId == 1) {
			challengeType = InfiniteRacer_ChallengeType.OneWay;
			GameTimerPanel.SetActive (false);
			labelGameTimer.gameObject.SetActive (false);
		} else if (challengeTypeId == 2) {
			challengeType = InfiniteRacer_ChallengeType.TwoWay;
			GameTimerPanel.SetActive (false);
			labelGameTimer.gameObject.SetActive (false);
		} else if (challengeTypeId == 3) {
			challengeType = InfiniteRacer_ChallengeType.Timer;
			GameTimerPanel.SetActive (true);
			labelGameTimer.gameObject.SetActive (true);
		} else if (challengeTypeId == 4) {
			challengeType = InfiniteRacer_ChallengeType.FreeRide;
			GameTimerPanel.SetActive (false);
			ScorePanel.SetActive (false);
			labelGameTimer.gameObject.SetActive (false);
			CloseCallsPanel.SetActive (false);
		}
		// InvokeRepeating finds the method by its string name, so renaming GenerateTraffic stops
		// traffic without any compile error.
		if (!DisableTraffic)
			InvokeRepeating ("GenerateTraffic", 2.0f, 2.0f);

		PanelBlack.SetActive (true);
		// The screen starts fully black, and FadeOut later clears it.
		CanvasGroup cg = PanelBlack.GetComponent<CanvasGroup> ();
		cg.alpha = 1f;
		if (drivingSide == TwoWaySide.LeftHandDriving) {
			isRightHandDriving = false;
		} else {
			isRightHandDriving = true;
		}
		StartCoroutine (FadeOut ());
		isReady = true;
		// Left-hand driving spawns the car at the x mirrored across the road centre, for example x
		// 3 becomes -3.
		if (isRightHandDriving) {
			GameObject veh = Instantiate (Resources.Load ("MyCar" + VehId), new Vector3 (initPos.x, initPos.y, initPos.z), initRot)as GameObject;
		} else {
			GameObject veh = Instantiate (Resources.Load ("MyCar" + VehId), new Vector3 (-initPos.x, initPos.y, initPos.z), initRot)as GameObject;
		}

		PlatformManager.instance.LoadEnvi (gameModeId);
		RearCam.SetActive (false);
		TopCam.SetActive (false);
		// The car was just instantiated, so its tag-based lookup and camera wiring are deferred to
		// DelayAndDo.
		StartCoroutine (DelayAndDo ());
		TextCloseCalls.gameObject.SetActive (false);
		if (bgmObj) {
			// Background music plays at an eighth of the saved volume.
			BGMManager.instance.SetVolume (myVolBGM / 8.0f);
		}
		if (sfxObj) {
			SFXManager.instance.SetVolume (myVolSFX);
		}
		Application.targetFrameRate = 300;
		// Player sounds are looked up by index (0 engine pitch, 1 horn, 2 game-over, 4 close
		// call), so PlayerVFXObj needs at least five AudioSources in that order.
		playerAudioSrcs = PlayerVFXObj.GetComponents<AudioSource> ();
		SetVolume (myVolSFX);
		int playedCnt = PlayerPrefs.GetInt (GameData.PREFS_PLAYED_CNT, 0);
		playedCnt++;
		PlayerPrefs.SetInt (GameData.PREFS_PLAYED_CNT, playedCnt);
		long hs2 = PlayerPrefs.GetInt ("PREFS_LB_ONE_WAY", 0);
		long hs5 = PlayerPrefs.GetInt ("PREFS_LB_TWO_WAY", 0);
		if (plugObj) {
			MyPluginManager.instance.BannerHide ();
		}

		
	}

	private IEnumerator FadeOut ()
	{
		// After a 1.5 s hold, alpha falls by deltaTime each frame, so the fade takes about one
		// second; alpha is then forced to exactly 0 and the panel is turned off.
		yield return new WaitForSeconds (1.5f);
		float count = 1.0f;
		while (count >= 0) {
			CanvasGroup cg = PanelBlack.GetComponent<CanvasGroup> ();
			cg.alpha = count;
			yield return null;
			count -= Time.deltaTime * 1.0f;
		}
		CanvasGroup cg2 = PanelBlack.GetComponent<CanvasGroup> ();
		cg2.alpha = 0;
		PanelBlack.SetActive (false);
	}

	private IEnumerator DelayAndDo ()
	{
		// The first wait gives the car spawned in Start time to exist before it is looked up by
		// the "Player" tag.
		yield return new WaitForSeconds (0.5f);
		playerVeh = GameObject.FindGameObjectWithTag ("Player").transform;
		yield return new WaitForSeconds (0.5f);
		if (playerVeh) {
			if (gameModes == InfiniteRacer_GameModes.City2Lane || gameModes == InfiniteRacer_GameModes.Desert2Lane) {
				// Sets the car's starting lane: TwoLanePoints[1] in two-lane modes, LanePoints[3]
				// in four-lane modes.
				playerVeh.GetComponent<InfRacer_Car4W> ().sideTargetPoint = TwoLanePoints [1];
			} else if (gameModes == InfiniteRacer_GameModes.City4Lane || gameModes == InfiniteRacer_GameModes.Desert4Lane || gameModes == InfiniteRacer_GameModes.Snow) {
				playerVeh.GetComponent<InfRacer_Car4W> ().sideTargetPoint = LanePoints [3];
			}


			// DriverCam comes from the spawned car, and ChangeCam and UpdateCloseCalls rely on it
			// after this point.
			DriverCam = playerVeh.GetComponent<InfRacer_Car4W> ().DriverCam;
			DriverCam.SetActive (true);
			RearCam.GetComponent<SmoothFollow> ().target = playerVeh;
			// Rear-camera framing per vehicle. Ids 2 to 4 sit farthest back at 12 and 6, and
			// unknown ids fall back to 10 and 5.
			if (VehId == 2 || VehId == 3 || VehId == 4) {
				RearCam.GetComponent<SmoothFollow> ().distance = 12f;
				RearCam.GetComponent<SmoothFollow> ().height = 6f;
			} else if (VehId == 5) {
				RearCam.GetComponent<SmoothFollow> ().distance = 10f;
				RearCam.GetComponent<SmoothFollow> ().height = 5.5f;
			} else if (VehId == 6) {
				RearCam.GetComponent<SmoothFollow> ().distance = 9f;
				RearCam.GetComponent<SmoothFollow> ().height = 5f;
			} else {
				RearCam.GetComponent<SmoothFollow> ().distance = 10f;
				RearCam.GetComponent<SmoothFollow> ().height = 5f;
			}
		}

	}


	private IEnumerator PlayHiSpeedSlideAnim (int code)
	{
		// Code 1 slides the panel in and any other code slides it out; isHiSpeedCalled clears 0.7
		// s after the start so the next request can run.
		yield return new WaitForSeconds (0.2f);
		if (code == 1) {
			HiSpeedTimerPanel.GetComponent<Animator> ().CrossFade ("HiSpeedSlideIn", 0.2f);
		} else {
			HiSpeedTimerPanel.GetComponent<Animator> ().CrossFade ("HiSpeedSlideOut", 0.2f);
		}
		yield return new WaitForSeconds (0.5f);
		isHiSpeedCalled = false;
	}

	private IEnumerator PlayOppLaneSlideAnim (int code)
	{
		// Same pattern as the high-speed panel, with its own OppLane states and flag.
		yield return new WaitForSeconds (0.2f);
		if (code == 1) {
			OppLaneTimerPanel.GetComponent<Animator> ().CrossFade ("OppLaneIn", 0.2f);
		} else {
			OppLaneTimerPanel.GetComponent<Animator> ().CrossFade ("OppLaneOut", 0.2f);
		}
		yield return new WaitForSeconds (0.5f);
		isOppLaneCalled = false;
	}

	void Update ()
	{
		// While paused, in the result screen or at time scale 0, curSpeed stays frozen at its last
		// value.
		if (Time.timeScale == 0 || PanelPause.activeSelf || isGameOver) {
			return;
		}
		// Example: speed 20 and accelFactor 0.5 give curSpeed 10.
		curSpeed = speed * accelFactor;
	}

	private IEnumerator DispMsg (string msg)
	{
		// The message clears after 1.5 s of scaled time, so it stays up while paused.
		labelInfo.text = msg;
		yield return new WaitForSeconds (1.5f);
		labelInfo.text = string.Empty;
	}

	public void UpdateScore (int pts)
	{
		// scorePts feeds ResultCoinsEarned, where it is divided by PtsScoreBonus.
		scorePts += pts;
	}

	public void UpdateHealth ()
	{
	}

	/// <summary>
	/// Keeps CaughtByTrafficSignal from starting another WaitForGreen while one is running.
	/// </summary>
	private bool isAlreadyCalled = false;
	public GameObject UISignal;
	public GameObject UISignalRed;
	public GameObject UISignalGreen;
	/// <summary>
	/// Each violation costs PtsTrafficViolation (-100) coins in the OneWay result formula.
	/// </summary>
	private int trafficViolationCnt = 0;
	private float hiSpeedTimer = 0f;
	private float wrongWayTimer = 0f;
	private float gameTimer = 0f;
	private int closeCalls = 0;
	public GameObject GameTimerPanel;
	public GameObject HiSpeedTimerPanel;
	public GameObject OppLaneTimerPanel;
	public GameObject ScorePanel;
	public GameObject CloseCallsPanel;
	private bool isHiSpeedCalled = false;
	private bool isOppLaneCalled = false;
	public Image PopupInfoPanel;
	public Sprite spriteStop;
	public Sprite spriteGo;
	public Sprite spriteTrafficViolated;
	public Text TextCloseCalls;
	public GameObject PlayerVFXObj;
	private AudioSource[] playerAudioSrcs;
	public AudioClip brakeClip;
	public AudioClip hornClip;
	public AudioClip closeCallsClip;

	private void GenerateTraffic ()
	{
		// Both gates are checked before isReady. Example: curSpeed 19.7 rounds 39.4 to 39, which
		// is under 40, so nothing spawns on that tick.
		GameObject[] traffics = GameObject.FindGameObjectsWithTag ("traffic_veh");

		if ((Mathf.RoundToInt (curSpeed * 2.0f)) < 40 ||
		    traffics.Length > maxTrafficVehs) {
			return;
		}

		if (isReady) {
			if (TrafficVehs.Length > 0) {
				// The player transform is fetched again on each tick, and vehicles spawn
				// trafficDenDist (150) ahead of its z.
				playerVeh = GameObject.FindGameObjectWithTag ("Player").transform;
				AddTrafficObjects (playerVeh.position.z + trafficDenDist);
			}
		}
	}



	private void AddTrafficObjects (float zPos)
	{
		// Places one vehicle per lane at zPos plus a random offset. Ghost matches neither branch,
		// so it adds no traffic.
		int i = 0;
		bool isFalse = false;
		float zOffset = 0f;
		if (gameModes == InfiniteRacer_GameModes.City4Lane ||
		    gameModes == InfiniteRacer_GameModes.Desert4Lane ||
		    gameModes == InfiniteRacer_GameModes.Snow) {
			for (int lane = 0; lane < LanePoints.Length; lane++) {
				bool isSpawn = true;
				if (isSpawn) {
					if (i < LanePoints.Length) {
						i++;
						if (gameModes == InfiniteRacer_GameModes.City2Lane || gameModes == InfiniteRacer_GameModes.Desert2Lane) {
							// This branch only runs for four-lane modes, so the offset always
							// comes from the 105 range: -3.5 to 101.5.
							zOffset = -3.5f + Random.Range (0.0f, 125.0f);
						} else {
							zOffset = -3.5f + Random.Range (0.0f, 105.0f);
						}
						int randTrafficVeh = Random.Range (0, TrafficVehs.Length);
						GameObject sedan;
						if (challengeType == InfiniteRacer_ChallengeType.TwoWay) {
							if (isRightHandDriving) {
								// Right-hand driving makes lanes 0 and 1 oncoming: they are turned
								// 180 degrees, flagged with SetDirection(1) and spread by twice
								// the offset. Same-way lanes use three times the offset. Example:
								// zPos 250 and offset 50 place oncoming cars at 350 and same-way
								// cars at 400.
								if (lane < 2) {
									//Can Spawn
									sedan = Instantiate (TrafficVehs [randTrafficVeh],
										new Vector3 (LanePoints [lane], 0.15f, zPos + (zOffset * 2)),
										Quaternion.Euler(0f,180f,0f)) as GameObject;
									sedan.GetComponent<InfRcaer_TrafficVeh> ().SetDirection (1);
								} else {
									sedan = Instantiate (TrafficVehs [randTrafficVeh],
										new Vector3 (LanePoints [lane], 0.15f, zPos + (zOffset * 3)),
										Quaternion.identity) as GameObject;
								}
							} else {
								// Left-hand driving mirrors this, so lanes 2 and up become the
								// oncoming ones.
								if (lane < 2) {
									sedan = Instantiate (TrafficVehs [randTrafficVeh],
										new Vector3 (LanePoints [lane], 0.15f, zPos + (zOffset * 3)),
										Quaternion.identity) as GameObject;
								} else {
									//Can Spawn
									sedan = Instantiate (TrafficVehs [randTrafficVeh],
										new Vector3 (LanePoints [lane], 0.15f, zPos + (zOffset * 2)),
										Quaternion.Euler(0f,180f,0f)) as GameObject;
									sedan.GetComponent<InfRcaer_TrafficVeh> ().SetDirection (1);
								}
							}
						} else {
							// OneWay, Timer and FreeRide spawn every lane facing the player's
							// direction, using the single offset.
							sedan = Instantiate (TrafficVehs [randTrafficVeh],
								new Vector3 (LanePoints [lane], 0.15f, zPos + (zOffset)),
								Quaternion.identity) as GameObject;
						}
					}
				}
			}
		} else if (gameModes == InfiniteRacer_GameModes.City2Lane ||
		           gameModes == InfiniteRacer_GameModes.Desert2Lane) {
			for (int lane = 0; lane < TwoLanePoints.Length; lane++) {
				bool isSpawn = true;
				if (isSpawn) {
					if (i < TwoLanePoints.Length) {
						i++;
						// This branch is two-lane only, so the offset comes from the 75 range:
						// -3.5 to 71.5.
						if (gameModes == InfiniteRacer_GameModes.Ghost) {
							zOffset = -3.5f + Random.Range (0.0f, 125.0f);
						} else {
							zOffset = -3.5f + Random.Range (0.0f, 75.0f);
						}
						int randTrafficVeh = Random.Range (0, TrafficVehs.Length);
						GameObject sedan;
						if (challengeType == InfiniteRacer_ChallengeType.TwoWay) {
							if (isRightHandDriving) {
								// In two-lane TwoWay, the single oncoming lane is 0 for right-hand
								// driving and 1 for left-hand driving, and both lanes use the
								// plain offset.
								if (lane < 1) {
									//Can Spawn
									sedan = Instantiate (TrafficVehs [randTrafficVeh],
										new Vector3 (TwoLanePoints [lane], 0.15f, zPos + zOffset),
										Quaternion.Euler(0f,180f,0f)) as GameObject;
									sedan.GetComponent<InfRcaer_TrafficVeh> ().SetDirection (1);
								} else {
									sedan = Instantiate (TrafficVehs [randTrafficVeh],
										new Vector3 (TwoLanePoints [lane], 0.15f, zPos + zOffset),
										Quaternion.identity) as GameObject;
								}
							} else {
								if (lane < 1) {
									sedan = Instantiate (TrafficVehs [randTrafficVeh],
										new Vector3 (TwoLanePoints [lane], 0.15f, zPos + zOffset),
										Quaternion.identity) as GameObject;
								} else {
									//Can Spawn
									sedan = Instantiate (TrafficVehs [randTrafficVeh],
										new Vector3 (TwoLanePoints [lane], 0.15f, zPos + zOffset),
										Quaternion.Euler(0f,180f,0f)) as GameObject;
									sedan.GetComponent<InfRcaer_TrafficVeh> ().SetDirection (1);
								}
							}
						} else {
							sedan = Instantiate (TrafficVehs [randTrafficVeh],
								new Vector3 (TwoLanePoints [lane], 0.15f, zPos + zOffset),
								Quaternion.identity) as GameObject;
						}
					}

				}
			}
		} 

	}

	#region Player Controls Callbacks
	public void TurnONNOSEffect ()
	{
	}


	public void TurnOffNOSEffect ()
	{
	}
	#endregion

	public void GameOver ()
	{
		// The isGameOver guard makes repeated crash calls produce only one result screen and one
		// set of saves.
		if (!isGameOver) {
			// Source 2 plays the game-over sound, and stopping source 0 silences the engine.
			playerAudioSrcs [2].Play ();
			playerAudioSrcs [0].Stop ();
			// The car is moved back to z -20 and the driver camera is reset to a fixed pose behind
			// the result panel.
			playerVeh.transform.position = new Vector3 (playerVeh.transform.position.x, playerVeh.transform.position.y, -20f);
			DriverCam.transform.position = new Vector3 (0f, 2f, 0f);
			DriverCam.transform.rotation = Quaternion.Euler (0f, 0f, 0f);
			isGameOver = true;
			isReady = false;
			PanelGame.SetActive (false);
			PanelPause.SetActive (false);
			PanelResult.SetActive (true);
			speed = 20f;
			int hiScore = 0;
			// The session score is the close-call total, which UpdateCloseCalls adds to in steps
			// of 10 or 20.
			int tempScore = closeCalls;
			long hs2 = PlayerPrefs.GetInt ("PREFS_LB_ONE_WAY", 0);
			long hs5 = PlayerPrefs.GetInt ("PREFS_LB_TWO_WAY", 0);
			if (plugObj) {
				MyPluginManager.instance.StartInterstitialAd ();
			}
			if (challengeType == InfiniteRacer_ChallengeType.OneWay) {
				hiScore = PlayerPrefs.GetInt ("PREFS_PLAYER_HISCORE_ONEWAY", 0);
				// The leaderboard value is a running sum over sessions. Example: a stored 400 plus
				// 130 this run saves and submits 530, and 130 beats a high score of 100, so the
				// new-best badge shows.
				hs2 += tempScore;
				PlayerPrefs.SetInt ("PREFS_LB_ONE_WAY", (int)hs2);
				if (plugObj) {
					MyPluginManager.instance.SubmitLeaderboardScore ("YOUR_ONE_WAY_LEADERBOARD_ID", hs2);
				}
				if (tempScore > hiScore) {
					hiScore = tempScore;
					PlayerPrefs.SetInt ("PREFS_PLAYER_HISCORE_ONEWAY", tempScore);
					highScoreBatch.SetActive (true);
				} else {
					highScoreBatch.SetActive (false);
				}
			} else if (challengeType == InfiniteRacer_ChallengeType.TwoWay) {
				hiScore = PlayerPrefs.GetInt ("PREFS_PLAYER_HISCORE_TWOWAY", 0);
				hs5 += tempScore;
				PlayerPrefs.SetInt ("PREFS_LB_TWO_WAY", (int)hs5);
				if (plugObj) {
					MyPluginManager.instance.SubmitLeaderboardScore ("YOUR_TWO_WAY_LEADERBOARD_ID", hs5);
				}
				if (tempScore > hiScore) {
					hiScore = tempScore;
					PlayerPrefs.SetInt ("PREFS_PLAYER_HISCORE_TWOWAY", tempScore);
					highScoreBatch.SetActive (true);
				} else {
					highScoreBatch.SetActive (false);
				}
			}
			labelResScorePts.text = tempScore.ToString ();
			labelResHighScore.text = hiScore.ToString ();
			labelResCoinsEarned.text = tempScore.ToString ();
			int totCoins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);
			// Coins earned equal the session score, added to the saved coin total.
			totCoins += tempScore;
			PlayerPrefs.SetInt ("PREFS_TOT_COINS", totCoins);
			labelResTotCoins.text = totCoins.ToString ();
		}
	}

	public void UpdateCoins (int coins)
	{
		// Adds coins, or removes them when the value is negative, from the saved total and
		// refreshes the result label.
		int totCoins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);
		totCoins = totCoins + coins;
		PlayerPrefs.SetInt ("PREFS_TOT_COINS", totCoins);
		labelResTotCoins.text = totCoins.ToString ();
		if (sfxObj) {
			SFXManager.instance.PlayCoinsSound ();
		}


	}

	private IEnumerator ResultCoinsEarned ()
	{
		int coinsEarned = 0;
		if (challengeType == InfiniteRacer_ChallengeType.OneWay) {
			// Example for OneWay: scorePts 500 gives 500 / 25 = 20, 3 close calls give 30, dist
			// 2.4 gives 24, one violation gives -100 and hiSpeedTimer 1.5 gives 15, for -11 in
			// total. FreeRide leaves coinsEarned at 0.
			coinsEarned = Mathf.RoundToInt (scorePts / PtsScoreBonus) +
			              (closeCalls * PtsCloseCallsBonus) +
			              Mathf.RoundToInt (dist * PtsDistBonus) +
			              (trafficViolationCnt * PtsTrafficViolation) +
			              Mathf.RoundToInt (hiSpeedTimer * PtsHiSpeedBonus);
		} else if (challengeType == InfiniteRacer_ChallengeType.TwoWay) {
			coinsEarned = Mathf.RoundToInt (scorePts / PtsScoreBonus) +
			              (closeCalls * PtsCloseCallsBonus) +
			              Mathf.RoundToInt (dist * PtsDistBonus) +
			              Mathf.RoundToInt (wrongWayTimer * PtsOppLaneBonus) +
			              Mathf.RoundToInt (hiSpeedTimer * PtsHiSpeedBonus);
		} else if (challengeType == InfiniteRacer_ChallengeType.Timer) {
			coinsEarned = Mathf.RoundToInt (scorePts / PtsScoreBonus) +
			              (closeCalls * PtsCloseCallsBonus) +
			              Mathf.RoundToInt (dist * PtsDistBonus) +
			              Mathf.RoundToInt (gameTimer * PtsTimerBonus) +
			              Mathf.RoundToInt (hiSpeedTimer * PtsHiSpeedBonus);
		}
		int totCoins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);
		totCoins = totCoins + coinsEarned;
		PlayerPrefs.SetInt ("PREFS_TOT_COINS", totCoins);
		int baseCoins = 0;
		// Above 100 coins, the count-up starts 90 below the total, so it lasts about 91 frames. A
		// negative total skips the loop and leaves the label as it was.
		if (coinsEarned > 100) {
			baseCoins = coinsEarned - 90;
		}
		labelResTotCoins.text = totCoins.ToString ();
		for (int i = baseCoins; i <= coinsEarned; i++) {
			labelResCoinsEarned.text = i.ToString ();
			yield return null;
		}
		// This stops every coroutine on this component, including popups or fades still running.
		StopAllCoroutines ();
	}

	private void UpdateLeaderboard ()
	{
	}


	public void OnPauseClicked ()
	{
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		// Time scale 0 freezes Update, traffic spawning via InvokeRepeating and every
		// WaitForSeconds here until resume.
		Time.timeScale = 0f;
		PanelPause.SetActive (true);
	}

	public void OnResumeClicked ()
	{
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		Time.timeScale = 1f;
		PanelPause.SetActive (false);
	}

	public void OnRestartClicked ()
	{
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		// Time.timeScale is global and survives scene loads, so it is reset to 1 before leaving in
		// case the game was paused.
		Time.timeScale = 1f;
		Application.LoadLevel (GameData.SCENE_LOADING_LEVEL);
	}

	public void OnHomeClicked ()
	{
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		Time.timeScale = 1f;
		Application.LoadLevel (GameData.SCENE_HOME);
	}

	[HideInInspector]
	public float accelFactor;
	public void OnAccelApplied ()
	{
		isAccelApplied = true;
		InputControlButton.isAccelPressed = true;
		// Eases toward 1 by deltaTime * 0.1 per call. At 60 fps that closes about 0.17% of the
		// remaining gap.
		accelFactor = Mathf.Lerp (accelFactor, 1f, Time.deltaTime * 0.1f);
		if (playerVeh) {
			// Tilts the car body back toward -20 degrees pitch while accelerating.
			playerVeh.GetComponent<InfRacer_Car4W> ().CarBody.transform.localRotation = Quaternion.Slerp (playerVeh.GetComponent<InfRacer_Car4W> ().CarBody.transform.localRotation, Quaternion.Euler (-20f, playerVeh.transform.localRotation.y, playerVeh.transform.localRotation.z), Time.deltaTime);
		}
		// Engine pitch rises with pitchIncr and accelFactor. Example: pitchIncr 0.5 and
		// accelFactor 1 give 0.5, so p = 1 + 0.5 * 5 = 3.5 and pitch = 3.5 * 1 * 0.25 = 0.875.
		carEngineSoundVal = pitchIncr * accelFactor;
		pitchIncr += Time.deltaTime * 0.1f;
		// Set the actual pitch
		float p = ULerp (lowPitchMin, lowPitchMax, carEngineSoundVal);
		playerAudioSrcs [0].pitch = (p * pitchMultiplier) * highPitchMultiplier;
		playerAudioSrcs [0].dopplerLevel = useDoppler ? dopplerLevel : 0;
		playerAudioSrcs [0].volume = myVolSFX;
		// Once past 0.7, both values restart low, so the pitch climbs and drops repeatedly like
		// gear changes.
		if (carEngineSoundVal > 0.7f) {
			pitchIncr = 0.2f;
			carEngineSoundVal = 0.1f;
		}

	}

	// Unclamped version of Lerp,to allow value to exceed the from-to range
	static float ULerp (float from, float to, float value)
	{
		// Example: from 1, to 6 and value 1.2 give 7, past the upper bound.
		return (1.0f - value) * from + value * to;
	}

	public void OnAccelReleased ()
	{
		isAccelApplied = false;
		InputControlButton.isAccelPressed = false;
		// Release decays accelFactor slowly at rate 0.05, while braking decays it 30 times faster
		// at 1.5.
		accelFactor = Mathf.Lerp (accelFactor, 0f, Time.deltaTime * 0.05f);
	}

	public void OnBrakeApplied ()
	{
		isAccelApplied = false;
		InputControlButton.isAccelPressed = false;
		InputControlButton.isBrakePressed = true;
		accelFactor = Mathf.Lerp (accelFactor, 0f, Time.deltaTime * 1.5f);
		if (playerVeh) {
			// Pitches the body forward toward 25 degrees while braking and lets the engine pitch
			// fall toward 0.1.
			playerVeh.GetComponent<InfRacer_Car4W> ().CarBody.transform.localRotation = Quaternion.Slerp (playerVeh.GetComponent<InfRacer_Car4W> ().CarBody.transform.localRotation, Quaternion.Euler (25f, playerVeh.transform.localRotation.y, playerVeh.transform.localRotation.z), Time.deltaTime);
		}
		playerAudioSrcs [0].pitch = Mathf.Lerp (playerAudioSrcs [0].pitch, 0.1f, Time.deltaTime * 1f);
	}

	public void OnBrakeReleased ()
	{
		isAccelApplied = false;
		isBrakeSkidPlayed = false;
		InputControlButton.isAccelPressed = false;
		InputControlButton.isBrakePressed = false;
		accelFactor = Mathf.Lerp (accelFactor, 0f, Time.deltaTime * 0.05f);
	}

	public GameObject TopCam;
	public GameObject RearCam;
	private GameObject DriverCam;
	private GameObject[] Cams;
	private int camIndex = 0;

	public void ChangeCam ()
	{
		// Cycles the index 0, 1, 2 and back to 0: rear, top, then driver view. Since it starts at
		// 0, the first call selects the top camera.
		camIndex++;
		if (camIndex > 2) {
			camIndex = 0;
		}

		if (camIndex == 1) {
			TopCam.SetActive (true);
			RearCam.SetActive (false);
			DriverCam.SetActive (false);
		} else if (camIndex == 0) {
			TopCam.SetActive (false);
			RearCam.SetActive (true);
			DriverCam.SetActive (false);
		} else if (camIndex == 2) {
			TopCam.SetActive (false);
			RearCam.SetActive (false);
			DriverCam.SetActive (true);
		}

	}

	public Text debugText;
	public bool isAccelApplied = false;
	public bool isTrafficSignalRed = false;

	public void DebugTextDisp (string text)
	{
		debugText.text = text;
	}

	public void CaughtByTrafficSignal ()
	{
		// Sets the red-signal flag for 5 s of scaled time. Calls made during that window are
		// ignored.
		if (!isAlreadyCalled) {
			isAlreadyCalled = true;
			StartCoroutine (WaitForGreen ());
		}
	}

	private IEnumerator WaitForGreen ()
	{
		isTrafficSignalRed = true;
		yield return new WaitForSeconds (5f);
		isTrafficSignalRed = false;
		isAlreadyCalled = false;
	}

	public void UpdateTrafficViolation ()
	{
		trafficViolationCnt++;
		StartCoroutine (ShowBottomPopup (spriteTrafficViolated));
	}

	public void ShowTrafficPanel ()
	{
		UISignal.GetComponent<Animator> ().CrossFade ("TrafficUIOn", 1f);
		// The popup sprite follows whichever signal light is currently active.
		if (UISignalRed.activeSelf) {
			StartCoroutine (ShowBottomPopup (spriteStop));
		} else {
			StartCoroutine (ShowBottomPopup (spriteGo));
		}
	}

	public void ShowTrafficGreen ()
	{
		UISignalGreen.SetActive (true);
		UISignalRed.SetActive (false);
	}

	public void ShowTrafficRed ()
	{
		UISignalGreen.SetActive (false);
		UISignalRed.SetActive (true);
	}

	public void ShowGoPopup ()
	{
		StartCoroutine (ShowBottomPopup (spriteGo));
	}

	public void HideTrafficPanel ()
	{
		UISignal.GetComponent<Animator> ().CrossFade ("TrafficUIOff", 1f);
	}

	public GameObject SnowParticle;
	public GameObject RainParticle;
	public GameObject GhostObj;
	public GameObject[] skybox;

	private IEnumerator ShowBottomPopup (Sprite sp)
	{
		// Each popup runs about 4 s: it slides up, holds 2 s, slides down and then hides.
		// Overlapping calls share the single panel.
		PopupInfoPanel.sprite = sp;
		PopupInfoPanel.gameObject.SetActive (true);
		PopupInfoPanel.GetComponent<Animator> ().CrossFade ("InfoBottomPanelUp", 1f);
		yield return new WaitForSeconds (2.0f);
		PopupInfoPanel.GetComponent<Animator> ().CrossFade ("InfoBottomPanelDown", 1f);
		yield return new WaitForSeconds (2.0f);
		PopupInfoPanel.gameObject.SetActive (false);
	}

	public void UpdateCloseCalls (Vector3 ccPos)
	{
		if (!isGameOver) {
			// TwoWay close calls are worth 20 points and the other challenges 10; labelScore shows
			// the running total.
			if (challengeType == InfiniteRacer_ChallengeType.TwoWay) {
				TextCloseCalls.text = "+20";
				closeCalls = closeCalls + 20;
			} else {
				TextCloseCalls.text = "+10";
				closeCalls = closeCalls + 10;
			}
			// Uses the active camera, checking driver first, then rear, then top, to get a
			// viewport point from 0 to 1.
			Vector2 screenPos = (DriverCam.activeSelf ? DriverCam : RearCam.activeSelf ? RearCam : TopCam).GetComponent<Camera> ().WorldToViewportPoint (ccPos);

			// Shifts the viewport point to canvas coordinates centred on the canvas. Example: x
			// 0.75 on a 1920-wide canvas gives 1440 - 960 = 480.
			Vector2 WorldObject_ScreenPosition = new Vector2 (
				                                     ((screenPos.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
				                                     ((screenPos.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));

			//now you can set the position of the ui element
			StartCoroutine (OnAndOffUIAfterDelay (TextCloseCalls, 0.8f, WorldObject_ScreenPosition));
			labelScore.text = closeCalls.ToString ();
			playerAudioSrcs [4].PlayOneShot (closeCallsClip);
		}
	}

	private IEnumerator OnAndOffUIAfterDelay (Text textCloseCalls, float time, Vector2 pos)
	{
		textCloseCalls.gameObject.SetActive (true);
		float dx = pos.x;
		float dy = pos.y;
		debugText.text = pos + "," + Screen.width + "," + Screen.height + ";" + dx + "," + dy;
		// The text rises up to 100 units as alpha drops to 0; i grows 1.5 per second, so this
		// lasts about 0.67 s before the extra delay.
		for (float i = 0f; i < 1f; i += Time.deltaTime * 1.5f) {
			textCloseCalls.GetComponent<RectTransform> ().anchoredPosition 
				= new Vector2 (dx, dy + (i * 100));
			textCloseCalls.color = new Color (textCloseCalls.color.r, textCloseCalls.color.g, textCloseCalls.color.b, 1f - i);
			yield return null;
		}
		yield return new WaitForSeconds (time);
		textCloseCalls.gameObject.SetActive (false);
	}

	public RectTransform UI_Element;
	public RectTransform CanvasRect;
	public GameObject tweetButton;

	public void OnHornApplied ()
	{
		playerAudioSrcs [1].PlayOneShot (hornClip);
	}

	public void SetVolume (float vol)
	{
		// Every player source gets the saved SFX volume, myVolSFX.
		for (int i = 0; i < playerAudioSrcs.Length; i++) {
			playerAudioSrcs [i].volume = myVolSFX;
		}
	}

	public void ShowLeaderboardButtonClicked ()
	{
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		if (plugObj) {
			MyPluginManager.instance.ShowLeaderboards ();
		}
	}

	public void OnTwitterPostClicked ()
	{
		// Sharing grants 500 coins through UpdateCoins and opens a prefilled post. The saved flag
		// and the hidden button mark the share as done.
		UpdateCoins (500);
		string tweetUrl = "http://twitter.com/intent/tweet";
		Application.OpenURL(tweetUrl + "?text=" +
			WWW.EscapeURL("I love playing @RenreDex #RealRacingInCar. Download Now https://download.example/racing"));
		PlayerPrefs.SetInt ("PREFS_ALREADY_TWEETED", 1);
		tweetButton.SetActive (false);
	}

	private bool isBrakeSkidPlayed = false;
}
