/*
 * Keeps an animal idle at its start pose until it locates the Player-tagged object 2 seconds after
 * start. From then on, whenever the player is within 50 units, it plays the run clip and moves
 * forward at 7 units per second. ResetPos restores the idle clip and the saved start pose.
 */
using UnityEngine;
using System.Collections;

public class RoadAnimal : MonoBehaviour {

	public string idleAnimName;
	public string walkAnimName;
	public string runAnimName;
	public string attackAnimName;
	
	private GameObject playerVeh;
	private bool isFound;
	private Vector3 initPos;
	private Quaternion initRot;

	private float speed=7f;
	
	void Start () {
		isFound = false;
		initPos = transform.position;
		initRot = transform.rotation;

		GetComponent<Animation>().CrossFade(idleAnimName);
		StartCoroutine(DelayAndFind());
	}

	IEnumerator DelayAndFind ()
	{
		yield return new WaitForSeconds(2f);
		isFound = true;
		playerVeh = GameObject.FindGameObjectWithTag("Player");
	}

	public void ResetPos(){
		GetComponent<Animation>().CrossFade(idleAnimName);
		transform.position = initPos;
		transform.rotation = initRot;
	}
	
	
	void Update () {
	
		if(isFound){
			if(Vector3.Distance(transform.position,playerVeh.transform.position) < 50f){
				GetComponent<Animation>().CrossFade(runAnimName);
				transform.Translate(Vector3.forward * speed * Time.deltaTime);
			}
		}
	}
}
