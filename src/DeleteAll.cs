using UnityEngine;

public class DeleteAll : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		// Wipes every saved preference, including coins, purchases and settings, whenever this
		// object starts.
		PlayerPrefs.DeleteAll();	
	}
	

}
