using UnityEngine;

public class InfRacer_CarWheel : MonoBehaviour {

	/// <summary>
	/// Stays null if no "GameM" object exists at Start, and then the wheel never spins.
	/// </summary>
	private InfRacer_GameManager gameManager;						// store game manager script reference variable

	// Use this for initialization
	void Start () 
	{

		GameObject gm = GameObject.FindGameObjectWithTag ("GameM");				// get active object having GameM tag

		if (gm) {																// if game manager object exist and active in the game

			gameManager = gm.GetComponent<InfRacer_GameManager>();				// get game manager script component

		}

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (gameManager) {													// if game manager object exist and active in the game

			// Spins by curSpeed degrees per frame without deltaTime, so the visual spin rate
			// depends on frame rate.
			transform.Rotate (Vector3.right * gameManager.curSpeed);		// rotate game object in right direction

		}

	}

}
