/*
 * Runs the environment selection screen, storing every choice in PlayerPrefs. Coins, high scores
 * and a per-environment unlocked array live there. The choice of environment is checked against
 * the unlocked array: an unlocked one is stored and leads to the challenge panel, and picking a
 * challenge type stores it and loads the loading scene. A locked one leads to the unlock panel,
 * which spends coins, or to the not-enough panel. Game mode ids are 1-based, so every array lookup
 * subtracts one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnviSelManager : MonoBehaviour {

	public GameObject PanelGameModeSel;
	public GameObject PanelChallengeSel;
	public GameObject PanelUnlockItem;
	public GameObject PanelNotEnough;
	public GameObject [] AllPanels;
	public GameObject fbFollowButton;
	public GameObject twitterFollowButton;
	public Text textTotCoins;
	public Text textOneway;
	public Text textTwoway;
	public Text labelUnlockAmt;
	int curEnviId;
	public GameObject [] EnviLockButtons;
	GameObject sfxObj;
	GameObject adsObj;
	GameObject plugObj;


	// Use this for initialization
	void Start () 
	{
		sfxObj = GameObject.FindGameObjectWithTag("sfx");
		adsObj = GameObject.FindGameObjectWithTag("ads");
		plugObj = GameObject.FindGameObjectWithTag("plug");
		TurnOffAllPanels ();
		if(plugObj){
			MyPluginManager.instance.StartInterstitialAd();
		}
		// Both high scores read as 0 until the game has stored a value under these keys.
		textOneway.text = "ONE WAY: " + PlayerPrefs.GetInt("PREFS_PLAYER_HISCORE_ONEWAY",0);
		textTwoway.text = "TWO WAY: " + PlayerPrefs.GetInt("PREFS_PLAYER_HISCORE_TWOWAY",0);
		PanelGameModeSel.SetActive (true);
		textTotCoins.text = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0).ToString ();
		// The unlocked array is seeded only once; after that the stored flag stops DefSettings
		// from locking environments the player has already bought.
		int val = PlayerPrefs.GetInt (GameData.PREFS_IS_ENVI_DONE, 0);
		if (val == 0) {
						DefSettings ();
						PlayerPrefs.SetInt (GameData.PREFS_IS_ENVI_DONE, 1);
				}
		CheckUnlockStatusForAll ();
	}

	void TurnOffAllPanels(){
		for(int i=0; i< AllPanels.Length; i++){
			AllPanels[i].SetActive(false);
		}
	}

	public void OnChallengeBackPressed(){
		if (sfxObj) {
			SFXManager.instance.PlayButton();
				}
		PanelGameModeSel.SetActive (true);
		PanelChallengeSel.SetActive (false);
	}

	public void OnGameModeSelBackPressed(){
		if (sfxObj) {
						SFXManager.instance.PlayButton ();
				}
		Application.LoadLevel (GameData.SCENE_HOME);
	}

	public void OnGameModeSelected(int gameMode){
		if (sfxObj) {
			SFXManager.instance.PlayButton();
				}
		// A mode id of 0 or one above NO_OF_GAMEMODES would index outside the unlocked array and
		// the price table.
		if (CheckUnlockStatus (gameMode)) {
						PlayerPrefs.SetInt ("PREFS_CUR_INF_GAMEMODEID", gameMode);
						PanelChallengeSel.SetActive (true);
						PanelGameModeSel.SetActive (false);
				} else {
						// curEnviId carries the chosen locked environment across to
						// UnlockItemConfirmation, which runs later from the unlock panel.
						curEnviId = gameMode;
						int totCoins = PlayerPrefs.GetInt("PREFS_TOT_COINS",0);
						// With 800 coins and a price of 1000, the not-enough panel opens rather
						// than the unlock panel.
						if(totCoins >= GameData.ENVI_PRICE[curEnviId-1]){
							ShowUnlockItemPanel(gameMode);
						} else{
							PanelNotEnough.SetActive(true);
						}
			
				}
	}

	public void OnChallengeTypeSelected(int chType){
		if (sfxObj) {
			SFXManager.instance.PlayButton();
				}
		PlayerPrefs.SetInt ("PREFS_CUR_INF_CHALLENGETYPE", chType);
		Application.LoadLevel (GameData.SCENE_LOADING_LEVEL);
	}

	public void OnTwitterFollowClicked(){
		if (sfxObj) {
			SFXManager.instance.PlayButton();
				}
		Application.OpenURL (GameData.twitterURL);
		PlayerPrefs.SetInt (GameData.PREFS_TWITTER_FOLLOWED, 1);
		// The reward is granted on the click itself; hiding the button is what stops a second
		// claim during this visit.
		AddCoins (500);
		twitterFollowButton.SetActive (false);
	}

	public void OnFacebookFollowClicked(){
		if (sfxObj) {
			SFXManager.instance.PlayButton();
				}
		Application.OpenURL (GameData.fbURL);
		PlayerPrefs.SetInt (GameData.PREFS_FACEBOOK_FOLLOWED, 1);
		AddCoins (500);
		fbFollowButton.SetActive (false);
	}

	/// <summary>
	/// Reads, adds and writes back the stored total, then shows the stored value again, so the
	/// label always matches PlayerPrefs.
	/// </summary>
	public void AddCoins(int cns){
		int coins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);
		coins += cns;
		PlayerPrefs.SetInt ("PREFS_TOT_COINS", coins);
		textTotCoins.text = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0).ToString ();
		if (sfxObj) {
			SFXManager.instance.PlayCoinsSound();
				}

	}

	void DefSettings(){
		// Only the first environment starts unlocked; the others are bought with coins.
		bool [] unlockArray = new bool[GameData.NO_OF_GAMEMODES];
		unlockArray [0] = true;
		for(int i=1; i < GameData.NO_OF_GAMEMODES; i++){
			unlockArray [i] = false;
		}
		PlayerPrefsX.SetBoolArray (GameData.PREFS_ENVI_UNLOCKEDSTATUS, unlockArray);
	}

	/// <summary>
	/// A lock button is shown over each environment whose unlocked flag is false; the loop expects
	/// the stored array and EnviLockButtons to hold at least NO_OF_GAMEMODES entries.
	/// </summary>
	void CheckUnlockStatusForAll(){
		bool [] unlockStatus = PlayerPrefsX.GetBoolArray (GameData.PREFS_ENVI_UNLOCKEDSTATUS);
		for(int i=0; i< GameData.NO_OF_GAMEMODES; i++){
			if(unlockStatus[i]){
				EnviLockButtons[i].SetActive(false);
			} else{
				EnviLockButtons[i].SetActive(true);
			}
		}
	}

	bool CheckUnlockStatus(int gameId){
		bool [] unlockArray = PlayerPrefsX.GetBoolArray (GameData.PREFS_ENVI_UNLOCKEDSTATUS);
		if (unlockArray [gameId-1]) {
			return true;
		}
		return false;
	}

	public void ShowUnlockItemPanel(int gameMode){
		// The price shown is looked up the same 1-based way as in OnGameModeSelected.
		labelUnlockAmt.text = GameData.ENVI_PRICE [gameMode - 1].ToString () + " ?";
		PanelUnlockItem.SetActive (true);
	}

	public void CloseUnlockItemPanel(){
		if (sfxObj) {
			SFXManager.instance.PlayButton();
				}
		PanelUnlockItem.SetActive (false);
	}

	public void CloseNotEnoughPanel(){
		if (sfxObj) {
			SFXManager.instance.PlayButton();
				}
		PanelNotEnough.SetActive (false);
	}

	public void PurchaseUnlockAll(){
		if (sfxObj) {
			SFXManager.instance.PlayButton();
				}
		PanelNotEnough.SetActive (false);
	}

	/// <summary>
	/// Overwrites the stored array with all true and then refreshes the lock buttons so they vanish
	/// at once.
	/// </summary>
	public void UnlockAllIAPElements(){
		bool [] unlockArray = new bool[GameData.NO_OF_GAMEMODES];

		for(int i=0; i < GameData.NO_OF_GAMEMODES; i++){
			unlockArray [i] = true;
		}
		PlayerPrefsX.SetBoolArray (GameData.PREFS_ENVI_UNLOCKEDSTATUS, unlockArray);
		CheckUnlockStatusForAll ();
	}
	
	/// <summary>
	/// The coin check is made again here because the total may have changed since the unlock panel
	/// opened.
	/// </summary>
	public void UnlockItemConfirmation(){
		int coins =PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);
		if (coins >= GameData.ENVI_PRICE [curEnviId - 1]) {
			// With 1200 coins and a price of 1000, 200 coins are stored and the chosen
			// environment's flag is set true.
			coins -= GameData.ENVI_PRICE[curEnviId-1];
			PlayerPrefs.SetInt("PREFS_TOT_COINS", coins);
			textTotCoins.text = PlayerPrefs.GetInt("PREFS_TOT_COINS",0).ToString();
			bool [] unlockArray = PlayerPrefsX.GetBoolArray (GameData.PREFS_ENVI_UNLOCKEDSTATUS);
			unlockArray[curEnviId-1] = true;
			PlayerPrefsX.SetBoolArray(GameData.PREFS_ENVI_UNLOCKEDSTATUS, unlockArray);
			PanelUnlockItem.SetActive(false);
				}
		// Lock buttons are refreshed even when the purchase did not go through, which leaves them
		// unchanged.
		CheckUnlockStatusForAll ();
	}

	/// <summary>
	/// Works like AddCoins, but sets the label from the local total instead of reading PlayerPrefs
	/// again.
	/// </summary>
	public void UpdateCoins(int coins)
	{
		int totCoins = PlayerPrefs.GetInt("PREFS_TOT_COINS",0);
		totCoins += coins;
		PlayerPrefs.SetInt("PREFS_TOT_COINS",totCoins);
		textTotCoins.text = totCoins.ToString ();
		if (sfxObj) {
						SFXManager.instance.PlayCoinsSound ();
				}
	}

	public void WatchVideoButtonClicked(){
		if (sfxObj) {
			SFXManager.instance.PlayButton();
				}
	}
}
