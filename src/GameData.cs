/*
 * Holds shared constants for the game: PlayerPrefs key names, scene names, and numeric ids for
 * control schemes, platforms, game modes and level modes. It also holds an environment price table
 * and outbound links. Most scripts read these static fields, but a few use the same key strings as
 * literals, so a renamed key must be changed in those scripts too. Values already saved under an
 * old key are not carried over. The fields are plain statics, not const or readonly, so any script
 * can reassign them at runtime.
 */
using UnityEngine;

public class GameData : MonoBehaviour 
{
	public static string PREFS_IS_FIRST_TIME = "PREFS_IS_FIRST_TIME";
	public static string PREFS_MUSIC_STATE = "PREFS_MUSIC_STATE";
	public static string PREFS_SOUND_STATE = "PREFS_SOUND_STATE";
	public static string PREFS_IS_RATED = "PREFS_IS_RATED";
	public static string PREFS_SFX_VOL = "PREFS_SFX_VOL";
	public static string PREFS_BGM_VOL = "PREFS_BGM_VOL";
	public static string PREFS_GRAPHICS_LEVEL = "PREFS_GRAPHICS_LEVEL";
	public static string PREFS_TOT_COINS = "PREFS_TOT_COINS";
	public static string PREFS_ENTRY_COUNT = "PREFS_ENTRY_COUNT";
	public static string PREFS_CUR_VEHID = "PREFS_CUR_VEHID";
	public static string PREFS_PLAYER_HISCORE_ONEWAY = "PREFS_PLAYER_HISCORE_ONEWAY";
	public static string PREFS_PLAYER_HISCORE_TWOWAY = "PREFS_PLAYER_HISCORE_TWOWAY";
	public static string PREFS_PLAYER_HISCORE_TIMER = "PREFS_PLAYER_HISCORE_TIMER";
	public static string PREFS_CUR_INF_GAMEMODEID = "PREFS_CUR_INF_GAMEMODEID";
	public static string PREFS_CUR_INF_CHALLENGETYPE = "PREFS_CUR_INF_CHALLENGETYPE";
	
	
	/// <summary>
	/// Control scheme ids. They must stay distinct so that a stored choice maps to exactly one
	/// scheme.
	/// </summary>
	public static int TILT_ID = 1;
	
	public static int TOUCH_ID = 2;
	
	
	/// <summary>
	/// Platform ids, numbered from 1, line up with the three rating links below.
	/// </summary>
	public static int PLATFORM_ANDROID = 1;
	
	public static int PLATFORM_IOS = 2;
	
	public static int PLATFORM_WP8 = 3;
	

	// Game Details
	public static string gamename=string.Empty;
	public static string fbPageURL=string.Empty;

	/// <summary>
	/// Rating link for each platform, in the same order as the platform ids.
	/// </summary>
	public static string androidRatingURL="market://details?id=com.examplestudio.racinginsnowcar";
	public static string iOSRatingURL=string.Empty;
	public static string wp8RatingURL=string.Empty;
	
	/// <summary>
	/// Outbound pages for the social follow buttons and the more-games list.
	/// </summary>
	public static string fbURL="https://www.facebook.com/examplestudio";
	public static string twitterURL="https://twitter.com/ExampleStudio";
	public static string moreGamesUrl="https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en";

	// Scenes
	public static string SCENE_LOADING_GAMEMODE="SceneLoadingGameMode";

	/// <summary>
	/// Menu scenes. SceneGameModeLoader picks SCENE_GARAGE or SCENE_CHALLENGES from the stored game
	/// mode.
	/// </summary>
	public static string SCENE_HOME="SceneHome";
	public static string SCENE_ENVI="SceneEnvi";
	public static string SCENE_GARAGE="SceneGarage";
	public static string SCENE_CHALLENGES="SceneChallenges";

	/// <summary>
	/// From this loading scene, SceneLevelLoader opens SCENE_HIGHWAY1 for every level mode from 1
	/// to 4.
	/// </summary>
	public static string SCENE_LOADING_LEVEL="SceneLoading";

	public static string SCENE_HIGHWAY1="SceneHighway1";
	public static string SCENE_HIGHWAY2="SceneHighway2";
	
	// Game Modes
	public static string PREFS_GAME_MODE="PREFS_GAME_MODE";
	/// <summary>
	/// These are the values stored under PREFS_GAME_MODE. SceneGameModeLoader reads a missing value
	/// as MODE_TRAFFIC_RACE.
	/// </summary>
	public static int MODE_TRAFFIC_RACE=1;
	public static int MODE_CHALLENGES=2;
	
	
	// Level Modes
	public static string PREFS_LEVEL_MODE="PREFS_LEVEL_MODE";
	/// <summary>
	/// These are the values stored under PREFS_LEVEL_MODE. Modes 1 to 4 all lead to the same
	/// highway scene.
	/// </summary>
	public static int LEVEL_ONEWAY=1;
	public static int LEVEL_TWOWAY=2;

	public static int LEVEL_TIMETRAIL=3;
	public static int LEVEL_FREERIDE=4;

	


	public static int NO_OF_GAMEMODES=3;

	/// <summary>
	/// Challenge level ids run from 11 to 20, which keeps them clear of the plain level modes 1 to
	/// 4.
	/// </summary>
	public static int LEVEL_CH1=11;
	public static int LEVEL_CH2=12;
	public static int LEVEL_CH3=13;
	public static int LEVEL_CH4=14;
	public static int LEVEL_CH5=15;
	public static int LEVEL_CH6=16;
	public static int LEVEL_CH7=17;
	public static int LEVEL_CH8=18;
	public static int LEVEL_CH9=19;
	public static int LEVEL_CH10=20;
	

    public static string PREFS_IS_GARAGE_DONE="PREFS_IS_GARAGE_DONE";
	public static string PREFS_IS_ENVI_DONE="PREFS_IS_ENVI_DONE";
	public static string PREFS_VEH_COLOR="PREFS_VEH_COLOR";
	public static string PREFS_VEH_UNLOCKEDSTATUS="PREFS_VEH_UNLOCKEDSTATUS";
	public static string PREFS_ENVI_UNLOCKEDSTATUS="PREFS_ENVI_UNLOCKEDSTATUS";
	public static string PREFS_VEH_SPEED="PREFS_VEH_SPEED";
	public static string PREFS_VEH_POWER="PREFS_VEH_POWER";
	public static string PREFS_VEH_HANDLING="PREFS_VEH_HANDLING";
	public static string PREFS_VEH_BRAKE="PREFS_VEH_BRAKE";
	
	/// <summary>
	/// Prices indexed from 0. The first entry costs nothing.
	/// </summary>
	public static int[] ENVI_PRICE={0,10000,20000};
	
	//Prefs Social
	public static string PREFS_TWITTER_FOLLOWED="PREFS_TWITTER_FOLLOWED";
	public static string PREFS_FACEBOOK_FOLLOWED="PREFS_FACEBOOK_FOLLOWED";

	//Prefs played cnt
	public static string PREFS_PLAYED_CNT="PREFS_PLAYED_CNT";

	/// <summary>
	/// Any nonzero value under this key stops MyPluginManager from creating, showing or loading
	/// ads.
	/// </summary>
	public static string PREFS_IAP_REMADS="PREFS_IAP_REMADS";//Remove Ads//via Iap

	/// <summary>
	/// MyPluginManager re-reads this flag together with PREFS_IAP_REMADS before each ad call.
	/// </summary>
	public static string PREFS_IS_PURCHASEDONEONCE="PREFS_IS_PURCHASEDONEONCE";

	public static string PREFS_IAP_UNLOCK_ALL_VEHICLES="PREFS_IAP_UNLOCK_ALL_VEHICLES";
	
}
