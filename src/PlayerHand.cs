/*
 * Every 10 seconds, starting after 5, cross-fades Hand's Animation to a randomly chosen clip name
 * from anims.
 */
using UnityEngine;

public class PlayerHand : MonoBehaviour {

	public GameObject Hand;
	
	public string[] anims;
	
	void Start () {
	
		InvokeRepeating("ChangeAnim",5f,10f);
	
	}
	
	
	void ChangeAnim ()
	{
		int rand = Random.Range(0,anims.Length);
		Hand.GetComponent<Animation>().CrossFade(anims[rand]);
		
	}
}
