// The engine's part that Unity's scene files play: the game's scenes and the prefabs in Resources,
// built from the real scripts of src/ with their fields wired. Art and sound are blank
// placeholders: named clips, textures, sprites and materials with nothing in them.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static builder of the game's world. Register hands the prefab builder to Engine.Build and maps
/// each scene name to the method that builds that scene. Each builder creates named objects through
/// Obj and fills the scripts' public fields with them.
/// </summary>
public static class Scenes
{
	/// <summary>The scene the game opens with.</summary>
	public const string First = "SceneSplash";

	/// <summary>
	/// Set by the first Register call. Player.Start calls Register on every start, so later calls
	/// must do nothing.
	/// </summary>
	static bool registered;

	/// <summary>Registers the prefabs in Resources and the scene builders (once).</summary>
	public static void Register()
	{
		// The flag is set before any building, so a second call returns here and never calls
		// Engine.Build or the SceneManager registrations again.
		if (registered) return;
		registered = true;
		// The Prefabs method itself is passed, not its result.
		Engine.Build(Prefabs);
		SceneManager.Register(First, Splash);
		SceneManager.Register(GameData.SCENE_HOME, Home);
		SceneManager.Register(GameData.SCENE_ENVI, Envi);
		// The challenge choice is the same menu: environment, then challenge.
		SceneManager.Register(GameData.SCENE_CHALLENGES, Envi);
		// The game-mode loading scene is a single object carrying its loader script.
		SceneManager.Register(GameData.SCENE_LOADING_GAMEMODE, () => Obj("SceneGameModeLoader").AddComponent<SceneGameModeLoader>());
		SceneManager.Register(GameData.SCENE_LOADING_LEVEL, Loading);
		SceneManager.Register(GameData.SCENE_GARAGE, Garage);
		SceneManager.Register(GameData.SCENE_HIGHWAY1, Highway);
	}

	/// <summary>
	/// Makes a named object, parents it when a parent is given, then sets its tag and its active
	/// state. By default it is active and tagged "Untagged". Callers add components after this
	/// returns, so an object made inactive gets its components while already inactive.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.tag = tag;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Sets the position relative to the parent and returns the same object so calls can nest, as
	/// in At(Obj("DriverCam", ...), 0, 1.2f, 0.2f).
	/// </summary>
	static GameObject At(GameObject g, float x, float y, float z)
	{
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static Text Label(string name, GameObject parent, bool active = true)
	{
		return Obj(name, parent, active).AddComponent<Text>();
	}

	static Slider Slide(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<Slider>();
	}

	/// <summary>
	/// Adds a box collider whose centre is raised centerY along the object's local y axis. It also
	/// sets the object's layer, so the last Box call on an object decides that layer. For example,
	/// size (2, 1.5, 4.4) with centerY 0.75 spans y 0 to 1.5, which puts the box's bottom on the
	/// object's origin.
	/// </summary>
	static BoxCollider Box(GameObject g, Vector3 size, float centerY, bool trigger, int layer = 0)
	{
		var box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.center = new Vector3(0, centerY, 0);
		box.isTrigger = trigger;
		g.layer = layer;
		return box;
	}

	/// <summary>
	/// Returns an empty asset that carries only its name, such as a Material named "CoupePaint".
	/// </summary>
	static T Asset<T>(string name) where T : UnityEngine.Object, new()
	{
		return new T { name = name };
	}

	/// <summary>
	/// A null result stays null through the cast. Any other non-GameObject result throws
	/// InvalidCastException.
	/// </summary>
	static GameObject Res(string path)
	{
		return (GameObject)Resources.Load(path);
	}

	// ---------------------------------------------------------------- prefabs

	static void Prefabs()
	{
		// One spark object is both stored as a resource and handed to all three cars as their
		// CollisionSpark.
		var spark = Obj("CollisionSpark");
		spark.AddComponent<SparkAutoDestroy>();
		Engine.AddResource("Effects/CollisionSpark", spark);
		string[] carNames = { "Coupe", "Pickup", "Roadster" };
		int[] prices = { 0, 5000, 15000 };
		// Ids run from 1, so the arrays are read at id - 1. For id 2 that gives "Pickup" at price
		// 5000.
		for (int id = 1; id <= 3; id++)
			Engine.AddResource("MyCar" + id, Car(id, carNames[id - 1], prices[id - 1], spark));
		// These paths are the ones Highway loads with Res for its traffic.
		for (int i = 1; i <= 2; i++)
			Engine.AddResource("Traffic/TrafficCar" + i, Traffic());
		string[] envis = { "City", "Desert", "Snow" };
		// This gives paths such as "MyEnvi2/Desert3". Chunk(i % 2 == 0) puts a signal on chunks 2
		// and 4 only.
		for (int envi = 1; envi <= 3; envi++)
			for (int i = 1; i <= 4; i++)
				Engine.AddResource("MyEnvi" + envi + "/" + envis[envi - 1] + i, Chunk(i % 2 == 0));
	}

	static GameObject Car(int id, string carName, int price, GameObject spark)
	{
		// The car root is tagged "Player"; its driver camera starts inactive.
		var car = Obj("MyCar" + id, null, true, "Player");
		car.AddComponent<Rigidbody>();
		Box(car, new Vector3(2, 1.5f, 4.4f), 0.75f, false);
		var fullBody = Obj("FullBody", car);
		var carBody = Obj("CarBody", fullBody);
		var driverCam = At(Obj("DriverCam", carBody, false), 0, 1.2f, 0.2f);
		driverCam.AddComponent<Camera>();
		var speedText = Obj("SpeedText", carBody);
		speedText.AddComponent<TextMesh>();
		var hand = Obj("Hand", carBody);
		hand.AddComponent<Animation>();
		var playerHand = hand.AddComponent<PlayerHand>();
		playerHand.Hand = hand;
		playerHand.anims = new[] { "hand_idle", "hand_wave", "hand_gear" };
		// Wheels 0 and 1 sit at x -1 and wheels 2 and 3 at x 1. Even wheels sit at z 1.4 and odd
		// ones at z -1.4, so wheel 3 lands at (1, 0.4, -1.4).
		for (int w = 0; w < 4; w++)
			At(Obj("Wheel" + w, car), w < 2 ? -1 : 1, 0.4f, w % 2 == 0 ? 1.4f : -1.4f).AddComponent<InfRacer_CarWheel>();

		var c = car.AddComponent<InfRacer_Car4W>();
		c.sideTargetPoint = 6f;
		c.FullBody = fullBody;
		c.CarBody = carBody;
		c.steerWheel = Obj("SteerWheel", carBody);
		c.speedText = speedText;
		c.DriverCam = driverCam;
		c.LSkidEmitter = Obj("LSkid", car, false);
		c.RSkidEmitter = Obj("RSkid", car, false);
		c.LSparkEmitter = Obj("LSpark", car, false);
		c.RSparkEmitter = Obj("RSpark", car, false);
		c.hitEffect = Obj("HitEffect", car, false);
		c.CollisionSpark = spark;
		// Empty arrays rather than nulls for the weapon, source-point and hero lists.
		c.Weapons = new GameObject[0];
		c.SrcPoints = new GameObject[0];
		c.Heroes = new GameObject[0];

		var prop = car.AddComponent<MyVehicleProp>();
		prop.vehId = id;
		prop.vehName = carName;
		prop.price = price;
		// Only car 1 starts unlocked.
		prop.isUnlocked = id == 1;
		prop.body = fullBody;
		prop.colorId = 1;
		prop.vehMaterial = Asset<Material>(carName + "Paint");
		prop.vehTextures = new Texture[] { Asset<Texture>(carName + "Red"), Asset<Texture>(carName + "Blue"), Asset<Texture>(carName + "Black") };
		prop.isColorChangeable = true;
		// The stats come from the id. Car 1 gets speed 5, power 4, handling 6 and brake 6; car 3
		// gets 7, 6, 4 and 8.
		prop.maxSpeed = 4 + id;
		prop.power = 3 + id;
		prop.handling = 7 - id;
		prop.brake = 5 + id;
		return car;
	}

	static GameObject Traffic()
	{
		var veh = Obj("TrafficCar", null, true, "traffic_veh");
		veh.AddComponent<AudioSource>();
		Box(veh, new Vector3(2, 1.5f, 4.4f), 0.75f, false);
		var closeCall = Obj("CloseCall", veh);
		// The close-call box is a larger trigger (7 by 5 against the body's 2 by 4.4) on layer 2,
		// around the solid body box.
		Box(closeCall, new Vector3(7, 1.5f, 5), 0.75f, true, 2);
		closeCall.AddComponent<CloseCallsDetector>();
		var t = veh.AddComponent<InfRcaer_TrafficVeh>();
		t.fullBody = Obj("Body", veh);
		// The body object also serves as the material body.
		t.matBody = t.fullBody;
		t.explosion = Obj("Explosion", veh, false);
		t.HeadLights = Obj("HeadLights", veh);
		t.indicators = new[] { Obj("IndicatorL", veh), Obj("IndicatorR", veh) };
		// The sensor sits at z 2.4, just past the body box's front face at z 2.2.
		t.sensorTransmitter = At(Obj("Sensor", veh), 0, 0.75f, 2.4f);
		t.myMaterials = new Material[0];
		t.hornClip = Asset<AudioClip>("TrafficHorn");
		return veh;
	}

	/// <summary>
	/// Builds one road piece tagged "envi". Each kerb is centred at z 216 with length 432, so it
	/// spans z 0 to 432, and is 2 high centred at y 1, so it spans y 0 to 2. The kerbs sit at x
	/// -8.5 and 8.5.
	/// </summary>
	static GameObject Chunk(bool withSignal)
	{
		var road = Obj("Road", null, true, "envi");
		var chunk = road.AddComponent<PlatformChunk>();
		var kerbL = At(Obj("KerbLeft", road, true, "left"), -8.5f, 0, 216);
		Box(kerbL, new Vector3(1, 2, 432), 1, true, 2);
		var kerbR = At(Obj("KerbRight", road, true, "right"), 8.5f, 0, 216);
		Box(kerbR, new Vector3(1, 2, 432), 1, true, 2);
		// The deer starts inactive and is the only object listed in EnableObjs.
		var animal = At(Obj("Deer", road, false), -7, 0, 300);
		animal.AddComponent<Animation>();
		var deer = animal.AddComponent<RoadAnimal>();
		deer.idleAnimName = "idle";
		deer.walkAnimName = "walk";
		deer.runAnimName = "run";
		deer.attackAnimName = "attack";
		chunk.EnableObjs = new[] { animal };
		// The barrier stands at x -11, outside the left kerb at -8.5.
		var barrier = At(Obj("Barrier", road), -11, 0, 100);
		Box(barrier, new Vector3(1, 1, 1), 0.5f, false);
		barrier.AddComponent<InfRcaer_TrafficObs>().isStaticObs = true;
		// Chunks without a signal end here, with no signal, triggers or signal textures assigned.
		if (!withSignal) return road;

		chunk.isSignalAvailable = true;
		// The signal stands at z 200. The entry trigger is at z 140, 60 before it, and the exit
		// trigger is at z 215, 15 past it. Both triggers point back to this chunk through
		// SignalChunk.
		chunk.Signal = At(Obj("Signal", road, true, "traffic_sig"), 0, 0, 200);
		Box(chunk.Signal, new Vector3(16, 4, 1), 2, true);
		chunk.matSignal = Asset<Material>("SignalLight");
		chunk.signalRed = Asset<Texture>("SignalRed");
		chunk.signalGreen = Asset<Texture>("SignalGreen");
		chunk.EntryTrigger = At(Obj("SignalEntry", road), 0, 0, 140);
		Box(chunk.EntryTrigger, new Vector3(16, 4, 2), 2, true, 2);
		chunk.EntryTrigger.AddComponent<TrafficSignalEntryTrigger>().SignalChunk = chunk;
		chunk.ExitTrigger = At(Obj("SignalExit", road), 0, 0, 215);
		Box(chunk.ExitTrigger, new Vector3(16, 4, 2), 2, true, 2);
		chunk.ExitTrigger.AddComponent<TrafficSignalExitTrigger>().SignalChunk = chunk;
		return road;
	}

	// ---------------------------------------------------------------- scenes

	static void Splash()
	{
		// The managers built here carry their own tags.
		var bgmObj = Obj("BGMManager", null, true, "bgm");
		bgmObj.AddComponent<AudioSource>();
		var bgm = bgmObj.AddComponent<BGMManager>();
		bgm.GameintroClip = Asset<AudioClip>("GameIntro");
		bgm.HomeLoop = Asset<AudioClip>("HomeLoop");
		bgm.ManiLoop = Asset<AudioClip>("ManiLoop");
		bgm.SethuLoop = Asset<AudioClip>("SethuLoop");
		bgm.ResultClip = Asset<AudioClip>("Result");
		var sfxObj = Obj("SFXManager", null, true, "sfx");
		// SFXManager.Awake reaches the AudioSource through SetVolume, so the source must already
		// be on the object when the manager is added.
		sfxObj.AddComponent<AudioSource>();
		var sfx = sfxObj.AddComponent<SFXManager>();
		sfx.ButtonClip = Asset<AudioClip>("Button");
		sfx.CoinsClip = Asset<AudioClip>("Coins");
		Obj("MyPluginManager", null, true, "plug").AddComponent<MyPluginManager>();
		// The logo's AlphaScript is set to load the home scene.
		var logo = new GameObject("SplashLogo", typeof(RectTransform));
		logo.AddComponent<CanvasGroup>();
		var alpha = logo.AddComponent<AlphaScript>();
		alpha.LevelName = GameData.SCENE_HOME;
		alpha.isLoadScene = true;
	}

	static void Home()
	{
		var h = Obj("HomeManager").AddComponent<HomeManager>();
		h.PanelHome = Obj("PanelHome");
		// Only PanelHome starts active. The settings sliders and graphics buttons sit under the
		// inactive PanelSettings, so they stay hidden until that panel is shown.
		h.PanelExit = Obj("PanelExit", null, false);
		h.PanelRate = Obj("PanelRate", null, false);
		h.PanelSettings = Obj("PanelSettings", null, false);
		h.sfxVolumeSlider = Slide("SFXSlider", h.PanelSettings);
		h.bgmVolumeSlider = Slide("MusicSlider", h.PanelSettings);
		// The buttons are indexed 0 to 2 in the order low, medium, high, and each gets an Image.
		h.graphicsButtons = new Button[3];
		string[] levels = { "GraphicsLow", "GraphicsMed", "GraphicsHigh" };
		for (int i = 0; i < 3; i++)
		{
			h.graphicsButtons[i] = Obj(levels[i], h.PanelSettings).AddComponent<Button>();
			h.graphicsButtons[i].gameObject.AddComponent<Image>();
		}
		var credits = new GameObject("Credits", typeof(RectTransform));
		credits.transform.parent = h.PanelSettings.transform;
		credits.AddComponent<Text>().text = "Credits: Example Studio";
		credits.AddComponent<CreditsLoop>();
		h.remAdsButton = Obj("RemoveAdsButton", h.PanelHome);
		h.rateButton = Obj("RateButton", h.PanelHome);
	}

	static void Envi()
	{
		// Both the environment and the challenge scene names build this, and all four panels start
		// active.
		var e = Obj("EnviSelManager").AddComponent<EnviSelManager>();
		e.PanelGameModeSel = Obj("PanelGameModeSel");
		e.PanelChallengeSel = Obj("PanelChallengeSel");
		e.PanelUnlockItem = Obj("PanelUnlockItem");
		e.PanelNotEnough = Obj("PanelNotEnough");
		e.AllPanels = new[] { e.PanelGameModeSel, e.PanelChallengeSel, e.PanelUnlockItem, e.PanelNotEnough };
		e.fbFollowButton = Obj("FacebookFollowButton");
		e.twitterFollowButton = Obj("TwitterFollowButton");
		e.textTotCoins = Label("TotalCoins", null);
		e.textOneway = Label("OneWayHiScore", e.PanelGameModeSel);
		e.textTwoway = Label("TwoWayHiScore", e.PanelGameModeSel);
		e.labelUnlockAmt = Label("UnlockAmount", e.PanelUnlockItem);
		e.EnviLockButtons = new GameObject[3];
		for (int i = 0; i < 3; i++)
			e.EnviLockButtons[i] = Obj("EnviLock" + (i + 1), e.PanelGameModeSel);
	}

	static void Loading()
	{
		Obj("SceneLevelLoader").AddComponent<SceneLevelLoader>();
		var ui = Obj("ModeImage").AddComponent<SetUIBasedOnMode>();
		ui.gameModeImg = ui.gameObject.AddComponent<Image>();
		// The sprites are in the order City, Desert, Snow, the same order Prefabs uses for the
		// environment chunks.
		ui.gameModes = new[] { Asset<Sprite>("ModeCity"), Asset<Sprite>("ModeDesert"), Asset<Sprite>("ModeSnow") };
	}

	static void Garage()
	{
		var g = Obj("GarageManager", null, true, "GarageM").AddComponent<GarageManager>();
		// These names must match the "MyCar" resources added in Prefabs.
		g.PlayerVehicles = new[] { Res("MyCar1"), Res("MyCar2"), Res("MyCar3") };
		g.playerVehRef = Obj("CarStand");
		g.orbitCam = At(Obj("OrbitCam"), 0, 3, -8);
		g.orbitCam.AddComponent<Camera>();
		g.orbitCam.AddComponent<bl_CameraOrbit>();
		g.PanelGarage = Obj("PanelGarage");
		g.PanelGameMode = Obj("PanelGameMode");
		g.PanelEnviSel = Obj("PanelEnviSel");
		// The unlock popup starts inactive, and with it its amount label and UnlockYes button.
		g.PanelUnlockPopup = Obj("PanelUnlockPopup", null, false);
		g.labelUnlockAmt = Label("UnlockAmount", g.PanelUnlockPopup);
		g.labelTotCoins = Label("GarageCoins", g.PanelGarage);
		g.NextButton = Obj("GarageNextButton", g.PanelGarage);
		g.VehUnlockButton = Obj("UnlockButton", g.PanelGarage);
		g.vehName = Label("VehicleName", g.PanelGarage);
		g.vehPrice = Label("VehiclePrice", g.PanelGarage);
		g.pbSpeed = Slide("SpeedBar", g.PanelGarage);
		g.pbPower = Slide("PowerBar", g.PanelGarage);
		g.pbBraking = Slide("BrakingBar", g.PanelGarage);
		g.pbHandling = Slide("HandlingBar", g.PanelGarage);
		g.PanelABS = Obj("PanelABS", g.PanelGarage);
		// Of the four option panels and their selectors, only ABS starts shown.
		g.PanelPaint = Obj("PanelPaint", g.PanelGarage, false);
		g.PanelHandling = Obj("PanelHandling", g.PanelGarage, false);
		g.PanelSpeed = Obj("PanelSpeed", g.PanelGarage, false);
		g.SelectorABS = Obj("SelectorABS", g.PanelGarage);
		g.SelectorPaint = Obj("SelectorPaint", g.PanelGarage, false);
		g.SelectorHandling = Obj("SelectorHandling", g.PanelGarage, false);
		g.SelectorSpeed = Obj("SelectorSpeed", g.PanelGarage, false);
		g.labelHiScoreOneWay = Label("HiScoreOneWay", g.PanelGarage);
		g.labelHiScoreTwoWay = Label("HiScoreTwoWay", g.PanelGarage);
		g.labelHiScoreTimer = Label("HiScoreTimer", g.PanelGarage);
		Obj("NextVehicle", g.PanelGarage).AddComponent<NextVehicleButton>();
		Obj("PrevVehicle", g.PanelGarage).AddComponent<PrevVehicleButton>();
		Obj("UnlockYes", g.PanelUnlockPopup).AddComponent<UnlockVehYesButton>();
		var coins = Obj("MenuCoins").AddComponent<OnLoadGetPrefs>();
		// The coin label is a Text on the same object as OnLoadGetPrefs.
		coins.labelTotCoins = coins.gameObject.AddComponent<Text>();
	}

	static void Highway()
	{
		var gm = Obj("GameManager", null, true, "GameM").AddComponent<InfRacer_GameManager>();
		gm.drivingSide = InfRacer_GameManager.TwoWaySide.RightHandDriving;
		// Four lanes at x -6, -2, 2 and 6. The start position x 2 is the third lane, and the cars'
		// sideTargetPoint of 6 is the outer lane.
		gm.LanePoints = new[] { -6f, -2f, 2f, 6f };
		gm.TwoLanePoints = new[] { -2f, 2f };
		gm.TrafficVehs = new[] { Res("Traffic/TrafficCar1"), Res("Traffic/TrafficCar2") };
		gm.speed = 50f;
		gm.initPos = new Vector3(2f, 0f, 0f);
		gm.initRot = Quaternion.identity;
		// The skyboxes start inactive, in the order City, Desert, Snow.
		gm.skybox = new[] { Obj("SkyCity", null, false), Obj("SkyDesert", null, false), Obj("SkySnow", null, false) };
		gm.SnowParticle = Obj("SnowParticle");
		gm.RainParticle = Obj("RainParticle");
		gm.TopCam = At(Obj("TopCam"), 0, 30, 0);
		gm.TopCam.AddComponent<Camera>();
		gm.RearCam = At(Obj("RearCam"), 0, 5, -10);
		gm.RearCam.AddComponent<Camera>();
		gm.RearCam.AddComponent<SmoothFollow>();
		gm.PlayerVFXObj = Obj("PlayerVFX");
		for (int i = 0; i < 5; i++) gm.PlayerVFXObj.AddComponent<AudioSource>();
		// Five sources are added, and only the third one returned by GetComponents gets a clip,
		// the Crash clip.
		gm.PlayerVFXObj.GetComponents<AudioSource>()[2].clip = Asset<AudioClip>("Crash");
		gm.brakeClip = Asset<AudioClip>("Brake");
		gm.hornClip = Asset<AudioClip>("Horn");
		gm.closeCallsClip = Asset<AudioClip>("CloseCall");

		// The ghost and its three sprite views all start inactive.
		var ghost = Obj("GhostObj", null, false);
		gm.GhostObj = ghost;
		var g = ghost.AddComponent<Ghost>();
		g.ghostView = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			g.ghostView[i] = Obj("GhostView" + i, ghost, false);
			g.ghostView[i].AddComponent<SpriteRenderer>();
		}

		var canvas = new GameObject("Canvas", typeof(RectTransform));
		gm.CanvasRect = (RectTransform)canvas.transform;
		// The canvas is 800 by 480, and the same rect serves as UI_Element.
		gm.CanvasRect.sizeDelta = new Vector2(800, 480);
		gm.UI_Element = gm.CanvasRect;
		// At start only PanelBlack and PanelGame are active; the intro, result and pause panels
		// are hidden.
		gm.PanelIntro = Obj("PanelIntro", canvas, false);
		gm.PanelBlack = Obj("PanelBlack", canvas);
		gm.PanelBlack.AddComponent<CanvasGroup>();
		gm.PanelGame = Obj("PanelGame", canvas);
		gm.PanelResult = Obj("PanelResult", canvas, false);
		gm.PanelPause = Obj("PanelPause", canvas, false);
		gm.ButtonAccel = Obj("Accel", gm.PanelGame);
		gm.ButtonAccel.AddComponent<InputControlButton>().inputT = InputControlButton.InputType.Accel;
		gm.ButtonBrake = Obj("Brake", gm.PanelGame);
		gm.ButtonBrake.AddComponent<InputControlButton>().inputT = InputControlButton.InputType.Brake;
		gm.ScorePanel = Obj("ScorePanel", gm.PanelGame);
		gm.labelScore = Label("Score", gm.ScorePanel);
		gm.CloseCallsPanel = Obj("CloseCallsPanel", gm.PanelGame);
		gm.labelCloseCalls = Label("CloseCalls", gm.CloseCallsPanel);
		gm.GameTimerPanel = Obj("GameTimerPanel", gm.PanelGame);
		gm.labelGameTimer = Label("GameTimer", gm.GameTimerPanel);
		gm.HiSpeedTimerPanel = Obj("HiSpeedTimerPanel", gm.PanelGame);
		gm.HiSpeedTimerPanel.AddComponent<Animator>();
		gm.labelHiSpeedTimer = Label("HiSpeedTimer", gm.HiSpeedTimerPanel);
		gm.OppLaneTimerPanel = Obj("OppLaneTimerPanel", gm.PanelGame);
		gm.OppLaneTimerPanel.AddComponent<Animator>();
		gm.labelOppLaneTimer = Label("OppLaneTimer", gm.OppLaneTimerPanel);
		gm.labelDist = Label("Distance", gm.PanelGame);
		gm.labelSpeed = Label("Speed", gm.PanelGame);
		gm.labelInfo = Label("Info", gm.PanelGame);
		gm.labelTemp = Label("Temp", gm.PanelGame);
		// The debug label starts hidden.
		gm.debugText = Label("Debug", canvas, false);
		var closeCalls = new GameObject("CloseCallPopup", typeof(RectTransform));
		closeCalls.transform.parent = canvas.transform;
		gm.TextCloseCalls = closeCalls.AddComponent<Text>();
		gm.PopupInfoPanel = Obj("PopupInfoPanel", canvas, false).AddComponent<Image>();
		gm.PopupInfoPanel.gameObject.AddComponent<Animator>();
		gm.spriteStop = Asset<Sprite>("PopupStop");
		gm.spriteGo = Asset<Sprite>("PopupGo");
		gm.spriteTrafficViolated = Asset<Sprite>("PopupViolation");
		gm.UISignal = Obj("SignalUI", gm.PanelGame);
		gm.UISignal.AddComponent<Animator>();
		// Both signal lights start off.
		gm.UISignalRed = Obj("SignalRedLight", gm.UISignal, false);
		gm.UISignalGreen = Obj("SignalGreenLight", gm.UISignal, false);
		gm.labelResScorePts = Label("ResultScore", gm.PanelResult);
		gm.labelResHighScore = Label("ResultHighScore", gm.PanelResult);
		gm.labelResCoinsEarned = Label("ResultCoinsEarned", gm.PanelResult);
		gm.labelResTotCoins = Label("ResultTotalCoins", gm.PanelResult);
		gm.highScoreBatch = Obj("HighScoreBadge", gm.PanelResult, false);
		gm.tweetButton = Obj("TweetButton", gm.PanelResult);
		gm.HideObjs = Obj("HideObjs");

		var platforms = Obj("PlatformManager").AddComponent<PlatformManager>();
		// The platform list is empty, with a minimum of 4.
		platforms.minNoOfPlatform = 4;
		platforms.platform = new GameObject[0];
		var tuto = Obj("TutoManager").AddComponent<TutoManager>();
		tuto.tutoSeq = new GameObject[3];
		// The three tutorial steps are made active under the canvas, each with an Animator.
		for (int i = 0; i < 3; i++)
		{
			tuto.tutoSeq[i] = Obj("TutoStep" + (i + 1), canvas);
			tuto.tutoSeq[i].AddComponent<Animator>();
		}
		// The skid mark object sits at (2, 0, -2).
		At(Obj("SkidMark"), 2, 0, -2).AddComponent<Skid>();
	}
}
