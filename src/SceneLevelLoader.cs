/*
 * Waits delay seconds, then opens the first highway scene for any level mode from 1 to 4. A
 * missing value counts as one-way.
 */
using UnityEngine;
using System.Collections;

public class SceneLevelLoader : MonoBehaviour 
{
	public float delay=2f;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine(DelayAndLoad());
	}

	IEnumerator DelayAndLoad()
	{
		yield return new WaitForSeconds(delay);


		int mode=PlayerPrefs.GetInt(GameData.PREFS_LEVEL_MODE,GameData.LEVEL_ONEWAY);

		// Challenge ids 11 to 20, and any other value, match none of these, so no scene loads.
		if(mode==GameData.LEVEL_ONEWAY 
			|| mode==GameData.LEVEL_TWOWAY 
			|| mode==GameData.LEVEL_TIMETRAIL
			|| mode==GameData.LEVEL_FREERIDE
			)
		{
			Application.LoadLevel(GameData.SCENE_HIGHWAY1);
		}
	}

}
