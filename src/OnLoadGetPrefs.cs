/*
 * Shows the saved coin total, 0 when none is stored, when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnLoadGetPrefs : MonoBehaviour {
	
	public Text labelTotCoins;
	
	void Start () {

		int totCoins = PlayerPrefs.GetInt(GameData.PREFS_TOT_COINS,0);
		labelTotCoins.text = totCoins.ToString();
	}

}
