/*
 * Reports a close call at this object's position to the game manager when the player enters its
 * trigger, then ignores further entries for three seconds.
 */
using UnityEngine;
using System.Collections;

public class CloseCallsDetector : MonoBehaviour {

	InfRacer_GameManager gameManager;
	bool isUpdating;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();
	}

	void OnTriggerEnter(Collider col){
		if(col.transform.CompareTag("Player") && !isUpdating){
			// StartCoroutine runs DelayAndUpdate up to its first yield at once, so isUpdating is
			// already true when UpdateCloseCalls is called.
			StartCoroutine(DelayAndUpdate());
			gameManager.UpdateCloseCalls(this.transform.position);
		}
	}

	IEnumerator DelayAndUpdate(){
		isUpdating = true;
		yield return new WaitForSeconds(3);
		isUpdating = false;
	}
}
