/*
 * Bridges the game to its Android plugins: Play Games leaderboards and achievements, AdMob banners
 * and interstitials, and in-app billing. Awake keeps a single instance across scenes and loads the
 * purchase flags. Start connects the services, subscribes to ad and purchase events, and creates a
 * top banner unless ads were removed. The ad methods re-read the remove-ads flag from PlayerPrefs
 * on every call, so a purchase saved during play takes effect at once. Play Games calls are
 * dropped silently unless the connection state is connected.
 */
using UnityEngine;

//Third Party plugins namespaces
using SA.Common.Models; 
using SA.Common.Pattern; 

public class MyPluginManager : MonoBehaviour 
{
	public static MyPluginManager instance;

	/// <summary>
	/// Ad unit ids handed to the ad client in Start. Banners and interstitials are requested
	/// against them.
	/// </summary>
	private const string MY_BANNERS_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
	
	private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	/// <summary>
	/// Handle for the banner that BannerShow, BannerHide and BannerRefresh act on. Creating another
	/// banner replaces this reference.
	/// </summary>
	private GoogleMobileAdBanner banner1;

	private GoogleMobileAdBanner banner2;
	
	/// <summary>
	/// Set by the interstitial-loaded event and cleared when an interstitial opens.
	/// </summary>
	private bool IsInterstisialsAdReady;
	/// <summary>
	/// Cached copies of saved flags, where 0 means not purchased.
	/// </summary>
	private int isRemAdsPurchased=0;
	private int isOldPkgPurchased=0;

	private string gameId="YOUR_GAME_ID";

	/// <summary>
	/// Stays -1 until CheckAppInstalation records an app id.
	/// </summary>
	private int  currentAppId = -1;

	
	/// <summary>
	/// Kept across scenes; the first instance becomes the shared one and a later one is destroyed.
	/// The purchase flags are read from saved preferences.
	/// </summary>
	void Awake () 
	{
		if (instance == null) 
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(this);

		currentAppId = -1;

		isRemAdsPurchased=PlayerPrefs.GetInt(GameData.PREFS_IAP_REMADS,0);

		 isOldPkgPurchased=PlayerPrefs.GetInt(GameData.PREFS_IS_PURCHASEDONEONCE,0);
	}

	void Start () {

		// The connection state is checked again on every leaderboard or achievement call rather
		// than being stored here.
		SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect ();
		// AndroidAdMob 
		AndroidAdMob.Client.Init (MY_BANNERS_AD_UNIT_ID);

		AndroidAdMob.Client.SetInterstisialsUnitID (MY_INTERSTISIALS_AD_UNIT_ID);


		AndroidAdMob.Client.SetGender (GoogleGender.Male);
		AndroidAdMob.Client.AddKeyword ("game");
		AndroidAdMob.Client.SetBirthday (1989, AndroidMonth.MARCH, 18);
		AndroidAdMob.Client.TagForChildDirectedTreatment (false);
		// This loaded/opened pair keeps IsInterstisialsAdReady in step with the ad client.
		AndroidAdMob.Client.OnInterstitialLoaded += OnInterstisialsLoaded;
		AndroidAdMob.Client.OnInterstitialOpened +=OnInterstisialsOpen;


		

		//RewardedVideoAd
		SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.OnRewardedVideoLoaded += HandleOnRewardedVideoLoaded;
		 SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.OnRewardedVideoAdClosed += HandleOnRewardedVideoAdClosed;

		
		//AndroidInAppPurchaseManager events
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;

		// This uses the flag read in Awake. A buyer gets no banner, so banner1 stays null and the
		// banner methods do nothing unless a create method is called later.
		if(isRemAdsPurchased==0)
		{
			CreateBannerUpperCneter();
		}
	}



	public void ShowLeaderboards() {
		// A call made while not connected is dropped, with no retry and no message.
		if (GooglePlayConnection.State ==  GPConnectionState.STATE_CONNECTED) {//this is how you check if user is alraedy connected
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI ();
		} 
	}
	
	public void ShowAchievements() {
		if (GooglePlayConnection.State ==  GPConnectionState.STATE_CONNECTED) {//this is how you check if user is alraedy connected
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowAchievementsUI ();
		} 
	}

	public void SubmitLeaderboardScore(string lbId ,long score) {
		if (GooglePlayConnection.State ==  GPConnectionState.STATE_CONNECTED) {//this is how you check if user is alraedy connected
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById(lbId, score);
		} 
	}

	public void SubmitAchievement(string achId) {
		if (GooglePlayConnection.State ==  GPConnectionState.STATE_CONNECTED) {//this is how you check if user is alraedy connected
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById(achId);
		} 
	}
	
	private void HandleOnRewardedVideoAdClosed () 
	{
	}

	private void HandleOnRewardedVideoLoaded () 
	{
	}


	/// <summary>
	/// Both flags are re-read here so that a remove-ads purchase saved during this session applies
	/// immediately.
	/// </summary>
	public void StartInterstitialAd()
	{
		isRemAdsPurchased=PlayerPrefs.GetInt(GameData.PREFS_IAP_REMADS,0);

		 isOldPkgPurchased=PlayerPrefs.GetInt(GameData.PREFS_IS_PURCHASEDONEONCE,0);

		if(isRemAdsPurchased==0)
		{
			AndroidAdMob.Client.StartInterstitialAd();
		}	
	}

	/// <summary>
	/// Loading and showing are separate calls. The loaded event sets IsInterstisialsAdReady once an
	/// ad is ready.
	/// </summary>
	public void LoadInterstitialAd()
	{	
		isRemAdsPurchased=PlayerPrefs.GetInt(GameData.PREFS_IAP_REMADS,0);

		 isOldPkgPurchased=PlayerPrefs.GetInt(GameData.PREFS_IS_PURCHASEDONEONCE,0);

		if(isRemAdsPurchased==0)
		{
			AndroidAdMob.Client.LoadInterstitialAd();
		}
	}
		
	public void ShowInterstitialAd()
	{	
		isRemAdsPurchased=PlayerPrefs.GetInt(GameData.PREFS_IAP_REMADS,0);

		 isOldPkgPurchased=PlayerPrefs.GetInt(GameData.PREFS_IS_PURCHASEDONEONCE,0);

		if(isRemAdsPurchased==0)
		{
			AndroidAdMob.Client.ShowInterstitialAd();
		}
			
	}
		
	/// <summary>
	/// Creates a smart banner anchored to the top centre of the screen and keeps its handle in
	/// banner1 for later show, hide and refresh.
	/// </summary>
	public void CreateBannerUpperCneter()
	{
		banner1=AndroidAdMob.Client.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
	}
	
	public void CreateBannerBottomCenter()
	{
		banner1=AndroidAdMob.Client.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
	}
	
	
	
	/// <summary>
	/// This reads the cached flag rather than a fresh one, so it relies on Awake or an earlier ad
	/// call having loaded it.
	/// </summary>
	public void BannerHide()
	{
		if(banner1!=null)
		{
			if(isRemAdsPurchased==0)
			{
		   		banner1.Hide();
			}
		}
	}
	
	
	public void BannerShow()
	{
		
		isRemAdsPurchased=PlayerPrefs.GetInt(GameData.PREFS_IAP_REMADS,0);

		 isOldPkgPurchased=PlayerPrefs.GetInt(GameData.PREFS_IS_PURCHASEDONEONCE,0);

		if(banner1!=null)
		{
		
			if(isRemAdsPurchased==0)
			{
				banner1.Show();
			}

		}
		
	}

	/// <summary>
	/// Refresh ignores the remove-ads flag and only checks that a banner exists.
	/// </summary>
	public void BannerRefresh()
	{
		if(banner1!=null)
		{
			banner1.Refresh();
		}
	}

	/// <summary>
	/// Expects banner1 to be set. Clearing the handle afterwards makes the null guards in the show,
	/// hide and refresh methods skip it.
	/// </summary>
	private void BannerDestrouy()
	{
		AndroidAdMob.Client.DestroyBanner(banner1.id);
		
		banner1=null;
	}
	
	private void OnInterstisialsLoaded()
	{
		IsInterstisialsAdReady = true;
	}
	
	
	private void OnInterstisialsOpen()
	{
		IsInterstisialsAdReady = false;
	}

	public void ShowChartboostInterstitialAd()
	{

		isRemAdsPurchased=PlayerPrefs.GetInt(GameData.PREFS_IAP_REMADS,0);

		 isOldPkgPurchased=PlayerPrefs.GetInt(GameData.PREFS_IS_PURCHASEDONEONCE,0);
	}

	/// <summary>
	/// Stores the id and waits for one package-check result. The handler unsubscribes itself on the
	/// first callback.
	/// </summary>
	public void CheckAppInstalation(int appId) {
		currentAppId = appId;

		AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;
	}

	void OnPackageCheckResult (AN_PackageCheckResult res) {
		AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
	}
	
	//--------------------------------------
	//  Billing
	//--------------------------------------
	private static void OnBillingConnected(BillingResult result) {
		// The handler removes itself so it runs once per subscription. On success it requests
		// product details and listens for their result.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished-= OnBillingConnected;
		if(result.IsSuccess) {
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails ();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
		}
		
		Debug.Log("Connection Responce: " + result.Response.ToString() + " " + result.Message);

	}
	
	private static  void OnRetrieveProductsFinised(BillingResult result) {
		
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		if(result.IsSuccess) {
			// Logs each product in the inventory, for inspection only.
			foreach(GoogleProductTemplate tpl in AndroidInAppPurchaseManager.Client.Inventory.Products) {
				
				Debug.Log(tpl.Title);
				Debug.Log(tpl.OriginalJson);
				Debug.Log(tpl.LocalizedPrice);
				Debug.Log(tpl.PriceCurrencyCode);
				Debug.Log(tpl.IsOpen);
			}
		}
		
		Debug.Log("Connection Response: " + result.Response.ToString() + " " + result.Message);

	}
	
	
	/// <summary>
	/// Only successful results reach OnProcessingPurchasedProduct. Every response is logged.
	/// </summary>
	private static  void OnProductPurchased(BillingResult result) {
		
		if(result.IsSuccess) {
			OnProcessingPurchasedProduct(result.Purchase);
		}
		
		Debug.Log("Purchased Responce: " + result.Response.ToString() + " " + result.Message);
		
	}
	
	 private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
	}

	/// <summary>
	/// Starts a purchase for the given SKU. The outcome arrives later through OnProductPurchased.
	/// </summary>
	public void InAppPurchaseItem(string sku)
	{
		AndroidInAppPurchaseManager.Client.Purchase(sku);
	}


	/// <summary>
	/// Adds to the saved coin total. For example, with 500 saved, UpdateCoins(-200) stores 300. The
	/// result is not bounded at zero, and a very large sum wraps around as an int.
	/// </summary>
	public static void UpdateCoins(int coins)
	{
		int currCoins=PlayerPrefs.GetInt(GameData.PREFS_TOT_COINS,0);

		currCoins=currCoins+coins;

		PlayerPrefs.SetInt(GameData.PREFS_TOT_COINS,currCoins);
	}
}
