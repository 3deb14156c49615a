/*
 * Waits delay seconds, then loads the garage or the challenges scene according to the saved game
 * mode. A missing mode counts as traffic race.
 */
using UnityEngine;
using System.Collections;

public class SceneGameModeLoader : MonoBehaviour 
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


		int mode=PlayerPrefs.GetInt(GameData.PREFS_GAME_MODE,GameData.MODE_TRAFFIC_RACE);

		if(mode==GameData.MODE_TRAFFIC_RACE)
		{
			Application.LoadLevel(GameData.SCENE_GARAGE);
		}
		else if(mode==GameData.MODE_CHALLENGES)
		{
			Application.LoadLevel(GameData.SCENE_CHALLENGES);
		}
	}
		
}
