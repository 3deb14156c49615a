/*
 * Shows the sprite for the saved game mode id. The id is 1-based, so id 2 picks gameModes[1].
 */
using UnityEngine;
using UnityEngine.UI;

public class SetUIBasedOnMode : MonoBehaviour 
{
	public Image gameModeImg;

	public Sprite[] gameModes;

	// Use this for initialization
	void Start () 
	{
		int gModeId=PlayerPrefs.GetInt("PREFS_CUR_INF_GAMEMODEID",1);
	
		gameModeImg.sprite=gameModes[gModeId-1];
	}
}
