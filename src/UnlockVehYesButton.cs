/*
 * Forwards a click to UnlockVehicle on the garage manager. It does nothing when the tagged object
 * has no GarageManager.
 */
using UnityEngine;

public class UnlockVehYesButton : MonoBehaviour 
{
	private GarageManager garageMngr;

	// Use this for initialization
	void Start () 
	{
		garageMngr=GameObject.FindGameObjectWithTag("GarageM").GetComponent<GarageManager>();
	}

	void OnClick()
	{
		if(garageMngr)
		{
			garageMngr.UnlockVehicle();
		}
	}	
}
