/*
 * Holds per-vehicle settings read by the garage: name, 1-based id, price, unlock default, initial
 * color index, paint textures and four stats that GarageManager copies into saved arrays.
 */
using UnityEngine;

public class MyVehicleProp : MonoBehaviour {
	public string vehName;
	public int vehId;
	public int price;
	public bool isUnlocked;
	public bool isABSEnabled;
	public bool isAntiRollBarEnabled;
	public bool isCrossPlyTyresEnabled;
	public bool isFogLampEnabled;
	public bool isRacingECUEnabled;
	public bool isCustomExhaustEnabled;
	public bool isNOS;
	public GameObject body;
	
	public int colorId;
	public GameObject shadow;
	public Material vehMaterial;
	public Texture[] vehTextures;
	public bool isColorChangeable;

	public float maxSpeed=5f; //1-10
	public float power=5f; //1-10
	public float handling=6f; //1-10
	public float brake=6f; //1-10

}
