/*
 * Forwards a click to the GarageManager on the GarageM-tagged object to show the next vehicle,
 * with a button sound only when a vfx-tagged object exists.
 */
using UnityEngine;

public class NextVehicleButton : MonoBehaviour {

	private GameObject garageManager;
	private GameObject vfxObj;

	void Awake(){
		vfxObj = GameObject.FindGameObjectWithTag("vfx");
	}

	void Start () {
		garageManager = GameObject.FindGameObjectWithTag("GarageM");
	}

	void OnClick () {

		if(vfxObj){
			SFXManager.instance.PlayButton();
		}

		garageManager.GetComponent<GarageManager>().LoadNextVeh();
	}

}
