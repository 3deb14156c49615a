/*
 * Drives the home menu. It starts the home music, shows a banner and restores saved volume,
 * graphics-highlight and rated state. It handles buttons for play, exit, rating, settings,
 * leaderboards and graphics quality. Calls to the music, sound and plugin singletons are made only
 * when objects tagged bgm, sfx or plug exist, so the scene also runs without them. Settings
 * changes are written straight to PlayerPrefs, where Start reads them the next time the scene
 * opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeManager : MonoBehaviour {

	public GameObject PanelHome;
	public GameObject PanelExit;
	public GameObject PanelRate;
	public GameObject PanelSettings;

	private GameObject bgmObj;
	private GameObject sfxObj;
	private GameObject plugObj;

	public Slider sfxVolumeSlider,bgmVolumeSlider;

	public Button[] graphicsButtons;
	private int graphicsLevel=1;

	public GameObject remAdsButton;

	public GameObject rateButton;


	// Use this for initialization
	void Start () {

		bgmObj = GameObject.FindGameObjectWithTag("bgm");
		sfxObj = GameObject.FindGameObjectWithTag("sfx");
		plugObj = GameObject.FindGameObjectWithTag("plug");

		if(bgmObj){
			BGMManager.instance.PlayHomeLoop();
		}

		//VOLUME
		sfxVolumeSlider.value = PlayerPrefs.GetFloat(GameData.PREFS_SFX_VOL,1);
		// Both volumes default to 1 when nothing is saved.
		bgmVolumeSlider.value = PlayerPrefs.GetFloat(GameData.PREFS_BGM_VOL,1);


		//GRAPHICS
		graphicsLevel = PlayerPrefs.GetInt(GameData.PREFS_GRAPHICS_LEVEL,3);
		// The saved graphics level defaults to 3, and buttons are indexed level-1, e.g. level 3
		// highlights graphicsButtons[2]. Only the highlight is restored here; no quality level is
		// applied in Start.
		for(int i=0;i<graphicsButtons.Length;i++){
			graphicsButtons[i].GetComponent<Image>().color = Color.gray;
		}
		graphicsButtons[graphicsLevel-1].GetComponent<Image>().color = Color.white;

		// The rate button stays hidden once OnRateButtonClicked has stored the rated flag.
		int isRated = PlayerPrefs.GetInt(GameData.PREFS_IS_RATED,0);
		if(isRated == 1){
			rateButton.SetActive(false);
		}
		else{
			rateButton.SetActive(true);
		}


		if(plugObj){
			MyPluginManager.instance.CreateBannerUpperCneter();
			MyPluginManager.instance.BannerShow();
		}
	}

	
	// Update is called once per frame
	void Update () {
		// GetKey is true on every frame the key is held; the exit panel is not opened over the
		// rate panel.
		if(Input.GetKey(KeyCode.Escape)){
			if(!PanelRate.activeSelf){
				PanelExit.SetActive(true);
			}
		}
	}

	public void LoadGameSel(){

		if(sfxObj){
			SFXManager.instance.PlayButton();
		}

		Application.LoadLevel(GameData.SCENE_ENVI);
	}

	public void ExitGame(){
		Application.Quit();
	}

	public void CancelExit(){

		if(sfxObj){
			SFXManager.instance.PlayButton();
		}

		PanelExit.SetActive(false);
	}

	public void CancelRateMe(){

		if(sfxObj){
			SFXManager.instance.PlayButton();
		}

		PanelRate.SetActive(false);
		PanelHome.SetActive(true);
	}


	public void OnMoreGamesClicked(){

		if(sfxObj){
			SFXManager.instance.PlayButton();
		}

		Application.OpenURL(GameData.moreGamesUrl);
	}


	public void OnRateButtonClicked(){

		if(sfxObj){
			SFXManager.instance.PlayButton();
		}

		Application.OpenURL(GameData.androidRatingURL);
		PlayerPrefs.SetInt(GameData.PREFS_IS_RATED,1);
		PanelRate.SetActive(false);
		PanelHome.SetActive(true);
		rateButton.SetActive(false);

	}

	public void OpenGameUrl(string url){
		
		if(sfxObj){
			SFXManager.instance.PlayButton();
		}
		
		Application.OpenURL(url);
	}




	//SETTINGS PANEL
	public void ShowSettingsPanel(){
		if(sfxObj){
			SFXManager.instance.PlayButton();
		}
		PanelSettings.SetActive(true);
	}
	

	
	public void CloseSettingsPanel(){
		if(sfxObj){
			SFXManager.instance.PlayButton();
		}
		PanelSettings.SetActive(false);
	}
	

	/// <summary>
	/// Applies the slider to the live sound manager when present and saves it so Start restores it
	/// next time.
	/// </summary>
	public void SFXVolumeChange(){
		
		if(sfxObj) {
			SFXManager.instance.SetVolume(sfxVolumeSlider.value);
		}
		PlayerPrefs.SetFloat(GameData.PREFS_SFX_VOL,sfxVolumeSlider.value);
	}
	
	public void BGMVolumeChange(){
		
		if(bgmObj) {
			BGMManager.instance.SetVolume(bgmVolumeSlider.value);
		}
		PlayerPrefs.SetFloat(GameData.PREFS_BGM_VOL,bgmVolumeSlider.value);
	}



	//SHOW LEADERBOARD
	public void ShowLeaderboardButtonClicked(){
		if(sfxObj){
			SFXManager.instance.PlayButton();
		}

		if(plugObj){
			MyPluginManager.instance.ShowLeaderboards();
		}
	}


	//IN APP BILLING
	public void OnRemoveAdsButtonClicked(){

		// Only plays the button sound.
		if(sfxObj){
			SFXManager.instance.PlayButton();
		}
	}
	public void OnRestorePurchasesButtonClicked(){

		if(sfxObj){
			SFXManager.instance.PlayButton();
		}
	}




	//GRAPHICS
	public void GraphicsHighButton(){

		if(sfxObj){
			SFXManager.instance.PlayButton();
		}

		// Level 3 maps to the quality named "Simple" with fog on; levels 2 and 1 use "Fast" and
		// "Fastest" with fog off.
		QualitySettings.SetQualityLevel(GetQualityIndex("Simple"),true);
		RenderSettings.fog = true;

		graphicsButtons[2].GetComponent<Image>().color = Color.white;
		graphicsButtons[0].GetComponent<Image>().color = Color.gray;
		graphicsButtons[1].GetComponent<Image>().color = Color.gray;

		PlayerPrefs.SetInt(GameData.PREFS_GRAPHICS_LEVEL,3);
	}

	public void GraphicsMedButton(){
		
		if(sfxObj){
			SFXManager.instance.PlayButton();
		}

		QualitySettings.SetQualityLevel(GetQualityIndex("Fast"),true);
		RenderSettings.fog = false;

		graphicsButtons[1].GetComponent<Image>().color = Color.white;
		graphicsButtons[0].GetComponent<Image>().color = Color.gray;
		graphicsButtons[2].GetComponent<Image>().color = Color.gray;

		PlayerPrefs.SetInt(GameData.PREFS_GRAPHICS_LEVEL,2);
	}

	public void GraphicsLowButton(){
		
		if(sfxObj){
			SFXManager.instance.PlayButton();
		}

		RenderSettings.fog = false;
		QualitySettings.SetQualityLevel(GetQualityIndex("Fastest"),true);

		graphicsButtons[0].GetComponent<Image>().color = Color.white;
		graphicsButtons[1].GetComponent<Image>().color = Color.gray;
		graphicsButtons[2].GetComponent<Image>().color = Color.gray;

		PlayerPrefs.SetInt(GameData.PREFS_GRAPHICS_LEVEL,1);
	}

	/// <summary>
	/// Case-insensitive search of the project's quality names, returning -1 when the name is
	/// absent.
	/// </summary>
	public int GetQualityIndex(string name){
		
		string[] q = QualitySettings.names;
		for(int i = 0; i < q.Length; i++){
			if(q[i].ToLower().Equals(name.ToLower())){
				return i ;
			}
		}
		return -1;
	}


	public void AddCoins(int cns){
		// Adds cns to the saved coin total.
		int tot = PlayerPrefs.GetInt(GameData.PREFS_TOT_COINS,0);
		tot+= cns;
		PlayerPrefs.SetInt(GameData.PREFS_TOT_COINS,tot);

		if(sfxObj){
			SFXManager.instance.PlayCoinsSound();
		}
	}


}
