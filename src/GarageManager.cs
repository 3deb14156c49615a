/*
 * Runs the garage scene, which shows one vehicle at a time at a reference point. It lets the
 * player step through vehicles and paint textures, and buys locked vehicles with saved coins. It
 * then walks through the garage, environment and game-mode panels before loading the race. Vehicle
 * data lives in PlayerPrefs as per-vehicle arrays indexed by vehicle id minus 1, seeded once from
 * the PlayerVehicles prefabs by LoadVehData. Every vehicle switch destroys the shown instance,
 * loads a fresh one from Resources and calls LoadCurrentVehSpecs. That call refreshes the labels,
 * sliders, buttons and paint, and sets curVehProp, which the color methods rely on.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageManager : MonoBehaviour {

	/// <summary>
	/// Source prefabs; their count sets the id range 1..Length used when browsing and the length of
	/// every saved per-vehicle array.
	/// </summary>
	public GameObject[] PlayerVehicles;
	/// <summary>
	/// 1-based id of the vehicle on show; its saved data sits at index currentVehId-1 in each
	/// array.
	/// </summary>
	private int currentVehId;

	public Text labelTotCoins;
	public GameObject NextButton;
	public Text vehName;
	public Slider pbSpeed;
	public Slider pbPower;
	public Slider pbBraking;
	public Slider pbHandling;
	public Text vehPrice;
	public GameObject VehUnlockButton;

	/// <summary>
	/// Instance currently on display; it is destroyed and replaced on each vehicle switch.
	/// </summary>
	private GameObject playerVeh;
	/// <summary>
	/// Set by LoadCurrentVehSpecs; the color methods read its textures, so a vehicle must be loaded
	/// before they run.
	/// </summary>
	private MyVehicleProp curVehProp;
	public GameObject playerVehRef;

	private bool isPC;
	private GameObject bgmObj;
	public GameObject orbitCam;

	public GameObject PanelABS,PanelPaint,PanelHandling,PanelSpeed;
	public GameObject SelectorABS,SelectorPaint,SelectorHandling,SelectorSpeed;

	public GameObject PanelGarage,PanelGameMode,PanelEnviSel;
	public GameObject PanelUnlockPopup;
	public Text labelUnlockAmt;

	public Text labelHiScoreOneWay,labelHiScoreTwoWay,labelHiScoreTimer;

	/// <summary>
	/// 1-based index into curVehProp.vehTextures; the texture applied is
	/// vehTextures[currentColorId-1].
	/// </summary>
	private int currentColorId=1;


	void Start () {

		bgmObj = GameObject.FindGameObjectWithTag("bgm");
	
		int totCoins = PlayerPrefs.GetInt(GameData.PREFS_TOT_COINS,0);
		labelTotCoins.text = totCoins.ToString();

		// Counts every start of this scene, stored under the entry-count key.
		int EntryCount = PlayerPrefs.GetInt(GameData.PREFS_ENTRY_COUNT,0);
		EntryCount++;
		PlayerPrefs.SetInt(GameData.PREFS_ENTRY_COUNT,EntryCount);


		// First run only: seed the saved vehicle arrays from the prefabs, then set the flag so
		// later runs keep saved progress instead of resetting it. Prefab values changed after that
		// are not picked up while the flag stays 1.
		int isGarageDone = PlayerPrefs.GetInt(GameData.PREFS_IS_GARAGE_DONE,0);
		if(isGarageDone == 0){
			LoadVehData();
			PlayerPrefs.SetInt(GameData.PREFS_IS_GARAGE_DONE,1);
		}		

		// Must follow the seeding above, since LoadCurrentVehSpecs indexes the saved arrays.
		LoadLastSelectedVeh();
		PanelGameMode.SetActive(false);
		PanelEnviSel.SetActive(false);

		ShowAllHiScores();

	}

	public void LoadLastSelectedVeh(){

		// Removes any Player-tagged object already in the scene before spawning the saved vehicle.
		GameObject menuCar = GameObject.FindGameObjectWithTag("Player");
		if(menuCar != null){
			Destroy(menuCar);
		}

		// Defaults to vehicle 1, which LoadVehData always marks unlocked.
		int vehId = PlayerPrefs.GetInt(GameData.PREFS_CUR_VEHID,1);

		// The asset name is built from the id, e.g. id 3 loads the Resources asset named MyCar3.
		playerVeh = Instantiate(Resources.Load("MyCar"+vehId)) as GameObject;
		playerVeh.transform.position = playerVehRef.transform.position;
		playerVeh.transform.localRotation = playerVehRef.transform.rotation;
		currentVehId = vehId;

		// The camera orbits the fixed reference point, not the car instance, so swapping cars
		// needs no retargeting.
		orbitCam.GetComponent<bl_CameraOrbit>().enabled = true;
		orbitCam.GetComponent<bl_CameraOrbit>().Target = playerVehRef.transform;

		LoadCurrentVehSpecs(vehId);

	}


	/// <summary>
	/// Stores the shown id as the current vehicle without leaving the garage.
	/// </summary>
	public void SelectCurrentVehicle(){
		PlayerPrefs.SetInt(GameData.PREFS_CUR_VEHID,currentVehId);
	}

	//LOAD NEXT CAR IN THE LIST
	public void LoadNextVeh(){
		// Wraps around: with 4 vehicles, id 4 goes back to 1.
		if(currentVehId < PlayerVehicles.Length){
			currentVehId++;
		}
		else{
			currentVehId = 1;
		}
		if(playerVeh != null){
			Destroy(playerVeh);
		}
		playerVeh = Instantiate(Resources.Load("MyCar"+currentVehId)) as GameObject;
		playerVeh.transform.position = playerVehRef.transform.position;
		playerVeh.transform.rotation = playerVehRef.transform.rotation;

		LoadCurrentVehSpecs(currentVehId);
	}


	//LOAD PREV CAR IN THE LIST
	public void LoadPrevVeh(){
		// Wraps around: with 4 vehicles, id 1 goes to 4.
		if(currentVehId > 1){
			currentVehId--;
		}
		else{
			currentVehId = PlayerVehicles.Length;
		}
		if(playerVeh != null){
			Destroy(playerVeh);
		}
		playerVeh = Instantiate(Resources.Load("MyCar"+currentVehId)) as GameObject;
		playerVeh.transform.position = playerVehRef.transform.position;
		playerVeh.transform.rotation = playerVehRef.transform.rotation;

		LoadCurrentVehSpecs(currentVehId);
	}



	public void ApplyNextColor(){
		// Cycles 1..texture count; with 3 textures, 3 wraps to 1 and vehTextures[0] is applied.
		if(currentColorId < curVehProp.vehTextures.Length){
			currentColorId++;
		}
		else{
			currentColorId = 1;
		}
		// The texture is swapped only for changeable cars, but the new index is saved either way.
		if(curVehProp.isColorChangeable)
			curVehProp.vehMaterial.mainTexture = curVehProp.vehTextures[currentColorId-1];

		// Only the current car's entry of the saved array changes; other cars keep their colors.
		int[] arr = PlayerPrefsX.GetIntArray(GameData.PREFS_VEH_COLOR);
		arr[currentVehId-1] = currentColorId;
		PlayerPrefsX.SetIntArray(GameData.PREFS_VEH_COLOR,arr);
	}


	public void ApplyPrevColor(){
		if(currentColorId > 1){
			currentColorId--;
		}
		else{
			// Going back from 1 wraps to the last texture.
			currentColorId = curVehProp.vehTextures.Length;
		}
		if(curVehProp.isColorChangeable)
			curVehProp.vehMaterial.mainTexture = curVehProp.vehTextures[currentColorId-1];

		int[] arr = PlayerPrefsX.GetIntArray(GameData.PREFS_VEH_COLOR);
		arr[currentVehId-1] = currentColorId;
		PlayerPrefsX.SetIntArray(GameData.PREFS_VEH_COLOR,arr);

	}

	private void LoadCurrentVehSpecs(int vehId){

		// The shown car only sits on display: its InfRacer_Car4W component is disabled and its
		// Rigidbody made kinematic, so physics does not move it off the reference pose.
		curVehProp = playerVeh.GetComponent<MyVehicleProp>();
		playerVeh.GetComponent<InfRacer_Car4W>().enabled = false;
		playerVeh.GetComponent<Rigidbody>().isKinematic = true;


		bool[] vehUnlockStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS);
		// Unlocked cars enable the Next button; locked ones show the unlock button instead, so the
		// player cannot move on with a locked car. The price label is filled in both cases.
		if(vehUnlockStatus[vehId-1]){
			vehPrice.text = curVehProp.price.ToString();
			NextButton.SetActive(true);
			VehUnlockButton.SetActive(false);

		}
		else{
			vehPrice.text = curVehProp.price.ToString();
			NextButton.SetActive(false);
			VehUnlockButton.SetActive(true);
		}
		vehName.text = curVehProp.vehName;

		float[] maxSpeedArr = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_SPEED);
		float[] powerArr = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_POWER);
		float[] handlingArr = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_HANDLING);
		float[] brakeArr = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_BRAKE);

		if(pbSpeed){
			// Stats saved on a 1-10 scale are divided by 10 for the sliders, e.g. a speed of 5
			// gives 0.5. Each slider is skipped when unassigned.
			pbSpeed.value = maxSpeedArr[vehId-1]/10;
		}
		if(pbPower){
			pbPower.value = powerArr[vehId-1]/10;
		}
		if(pbHandling){
			pbHandling.value = handlingArr[vehId-1]/10;
		}
		if(pbBraking){
			pbBraking.value = brakeArr[vehId-1]/10;
		}

		int[] colorArr = PlayerPrefsX.GetIntArray(GameData.PREFS_VEH_COLOR);
		// Cars whose paint cannot change keep their material, and currentColorId keeps its
		// previous value.
		if(curVehProp.isColorChangeable){
			currentColorId = colorArr[vehId-1];
			curVehProp.vehMaterial.mainTexture = curVehProp.vehTextures[currentColorId-1];
		}
	}

	public void UnlockVehicle(){

		// The price is read from the Player-tagged object; if coins fall short, nothing changes.
		int totCoins = PlayerPrefs.GetInt(GameData.PREFS_TOT_COINS,0);
		GameObject selectedVeh = GameObject.FindGameObjectWithTag("Player");
		int price = selectedVeh.GetComponent<MyVehicleProp>().price;

		if(price <= totCoins){
			// Example: 1000 coins and a price of 750 leave 250, which is saved and shown.
			int coins = totCoins-price;

			PlayerPrefs.SetInt(GameData.PREFS_TOT_COINS,coins);
			labelTotCoins.text = coins.ToString();

			playerVeh.GetComponent<MyVehicleProp>().isUnlocked = true;

			VehUnlockButton.SetActive(false);
			NextButton.SetActive(true);

			bool[] vehUnlockStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS);
			// Records the purchase at that vehicle's vehId-1 so it lasts across garage visits.
			vehUnlockStatus[selectedVeh.GetComponent<MyVehicleProp>().vehId-1] = true;
			PlayerPrefsX.SetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS,vehUnlockStatus);

		}

	}


	/// <summary>
	/// Builds each saved array from the prefabs, one entry per PlayerVehicles element in the same
	/// order; entry i is later read as vehicle id i+1.
	/// </summary>
	private void LoadVehData(){
		bool[] VehUnlockStatusArr = new bool[PlayerVehicles.Length];
		// The first vehicle is always unlocked, whatever its prefab says; the rest copy their
		// isUnlocked flag.
		VehUnlockStatusArr[0] = true;
		for(int i=1;i<PlayerVehicles.Length;i++){
			if(PlayerVehicles[i].GetComponent<MyVehicleProp>().isUnlocked){
				VehUnlockStatusArr[i] = true;
			}
			else{
				VehUnlockStatusArr[i] = false;
			}
		}
		PlayerPrefsX.SetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS,VehUnlockStatusArr);



		float[] maxSpeedArr = new float[PlayerVehicles.Length];
		for(int i=0;i<PlayerVehicles.Length;i++){
			maxSpeedArr[i] = PlayerVehicles[i].GetComponent<MyVehicleProp>().maxSpeed;
		}
		PlayerPrefsX.SetFloatArray(GameData.PREFS_VEH_SPEED,maxSpeedArr);

		float[] powerArr = new float[PlayerVehicles.Length];
		for(int i=0;i<PlayerVehicles.Length;i++){
			powerArr[i] = PlayerVehicles[i].GetComponent<MyVehicleProp>().power;
		}
		PlayerPrefsX.SetFloatArray(GameData.PREFS_VEH_POWER,powerArr);

		float[] handlingArr = new float[PlayerVehicles.Length];
		for(int i=0;i<PlayerVehicles.Length;i++){
			handlingArr[i] = PlayerVehicles[i].GetComponent<MyVehicleProp>().handling;
		}
		PlayerPrefsX.SetFloatArray(GameData.PREFS_VEH_HANDLING,handlingArr);

		float[] brakeArr = new float[PlayerVehicles.Length];
		for(int i=0;i<PlayerVehicles.Length;i++){
			brakeArr[i] = PlayerVehicles[i].GetComponent<MyVehicleProp>().brake;
		}
		PlayerPrefsX.SetFloatArray(GameData.PREFS_VEH_BRAKE,brakeArr);


		int[] colorArr = new int[PlayerVehicles.Length];
		for(int i=0;i<PlayerVehicles.Length;i++){
			colorArr[i] = PlayerVehicles[i].GetComponent<MyVehicleProp>().colorId;
		}
		PlayerPrefsX.SetIntArray(GameData.PREFS_VEH_COLOR,colorArr);
	
	}




	public void LoadGameLevel(){

		// Saves the shown vehicle as current before loading, even if SelectCurrentVehicle was
		// never called.
		PlayerPrefs.SetInt(GameData.PREFS_CUR_VEHID,currentVehId);

		Application.LoadLevel(GameData.SCENE_LOADING_LEVEL);
	}


	/// <summary>
	/// Panel flow: garage, then environment selection, then game mode, then challenge type, which
	/// starts the game; the back handlers reverse each step.
	/// </summary>
	public void OnGarageNextClicked(){
		PanelEnviSel.SetActive(true);
		PanelGarage.SetActive(false);
	}

	public void OnGarageBackClicked(){
		Application.LoadLevel(GameData.SCENE_HOME);
	}


	public void OnGameModeBackClicked(){
		PanelGameMode.SetActive(false);
		PanelEnviSel.SetActive(true);
	}

	public void OnEnviBackClicked(){
		PanelEnviSel.SetActive(false);
		PanelGarage.SetActive(true);
	}

	/// <summary>
	/// Called from the environment panel: stores the given value under the game-mode key and moves
	/// on to the game-mode panel.
	/// </summary>
	public void OnGameModeSelected(int gameMode){
		PlayerPrefs.SetInt(GameData.PREFS_CUR_INF_GAMEMODEID,gameMode);
		PanelEnviSel.SetActive(false);
		PanelGameMode.SetActive(true);
	}


	/// <summary>
	/// Last step of the flow: stores the challenge type and loads the game.
	/// </summary>
	public void OnChallengeTypeSelected(int chType){
		PlayerPrefs.SetInt(GameData.PREFS_CUR_INF_CHALLENGETYPE,chType);
		LoadGameLevel();
	}


	public void LoadHome(){
		Application.LoadLevel(GameData.SCENE_HOME);
	}



	//GARAGE OPTIONS
	public void OnABSClicked(){
		// Each of the four option handlers shows its own selector and panel and hides the other
		// three, so one option tab is visible at a time.
		SelectorABS.SetActive(true);
		PanelABS.SetActive(true);

		SelectorPaint.SetActive(false);
		PanelPaint.SetActive(false);

		SelectorHandling.SetActive(false);
		PanelHandling.SetActive(false);

		SelectorSpeed.SetActive(false);
		PanelSpeed.SetActive(false);
	}

	public void OnPaintClicked(){
		SelectorPaint.SetActive(true);
		PanelPaint.SetActive(true);

		SelectorABS.SetActive(false);
		PanelABS.SetActive(false);

		SelectorHandling.SetActive(false);
		PanelHandling.SetActive(false);

		SelectorSpeed.SetActive(false);
		PanelSpeed.SetActive(false);

	}

	public void OnHandlingClicked(){
		SelectorHandling.SetActive(true);
		PanelHandling.SetActive(true);

		SelectorABS.SetActive(false);
		PanelABS.SetActive(false);

		SelectorPaint.SetActive(false);
		PanelPaint.SetActive(false);

		SelectorSpeed.SetActive(false);
		PanelSpeed.SetActive(false);
	}

	public void OnSpeedClicked(){
		SelectorSpeed.SetActive(true);
		PanelSpeed.SetActive(true);

		SelectorABS.SetActive(false);
		PanelABS.SetActive(false);

		SelectorPaint.SetActive(false);
		PanelPaint.SetActive(false);

		SelectorHandling.SetActive(false);
		PanelHandling.SetActive(false);
	}


	/// <summary>
	/// Shows the three saved best scores, 0 for a mode never played.
	/// </summary>
	public void ShowAllHiScores(){
		int hiScoreOneWay = PlayerPrefs.GetInt(GameData.PREFS_PLAYER_HISCORE_ONEWAY,0);
		labelHiScoreOneWay.text = hiScoreOneWay.ToString();

		int hiScoreTwoWay = PlayerPrefs.GetInt(GameData.PREFS_PLAYER_HISCORE_TWOWAY,0);
		labelHiScoreTwoWay.text = hiScoreTwoWay.ToString();

		int hiScoreTimer = PlayerPrefs.GetInt(GameData.PREFS_PLAYER_HISCORE_TIMER,0);
		labelHiScoreTimer.text = hiScoreTimer.ToString();
	}


	public void ShowUnlockPopup(int unlockAmt){
		labelUnlockAmt.text = unlockAmt.ToString()+" ?";
		PanelUnlockPopup.SetActive(true);
	}

	public void CloseUnlockPopup(){
		PanelUnlockPopup.SetActive(false);
	}




}
