/*
 * Moves an obstacle toward the player along negative z each frame and removes it once it is 20
 * units behind the player. Once its health reaches zero it shows its explosion and destroys itself
 * after 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class InfRcaer_TrafficObs : MonoBehaviour {

	float distBuffer = 20;
	GameObject playerVeh;
	public GameObject explosion;
	float speed = 10;
	int health = 3;
	bool isDamaged;
	public bool isStaticObs;
	InfRacer_GameManager gameManager;
	// Use this for initialization
	void Start () {
		playerVeh = GameObject.FindGameObjectWithTag("Player");
		gameManager = GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();
		if (!isStaticObs) {
			// The integer overload of Random.Range excludes the maximum, so the speed is one of 10
			// to 19.
			speed = (Random.Range (10, 20));
		} else {
		    // Static obstacles take the game manager's speed once at Start, so later changes to
		    // that speed do not affect them.
		    speed = gameManager.speed;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (this.transform.position.z < playerVeh.transform.position.z - distBuffer) {
			Destroy(this.gameObject);
		}
		if (health <= 0 && !isDamaged) {
			// isDamaged stops a second DestroyObjs coroutine from starting on the frames before
			// the object is gone.
			isDamaged = true;
			StartCoroutine(DestroyObjs());
		} else {
			transform.Translate(-Vector3.forward * speed * Time.deltaTime );
		}
	}
	IEnumerator DestroyObjs(){
		if(explosion){
			explosion.SetActive(true);
		}
		yield return new WaitForSeconds(0.2f);
		Destroy(this.gameObject);
	}
}
