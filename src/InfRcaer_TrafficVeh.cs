/*
 * Drives one traffic car relative to the player. Each frame it is removed once it falls behind or
 * strays too far away; otherwise it casts a ray forward to slow, stop or honk, and moves by a
 * blend of the game speed and its own random speed. A lane change can move it to a neighbouring
 * lane of the game manager's LanePoints, and SetDirection tells it whether it travels with or
 * against the player.
 */
using UnityEngine;
using System.Collections;

public class InfRcaer_TrafficVeh : MonoBehaviour {

	float distBuffer = 5;
	GameObject playerVeh;
	public GameObject explosion;
	public GameObject fullBody;
	bool isDamaged;
	InfRacer_GameManager gameManager;
	float speed = 5;
	float switchSpeed = 0.1f;
	float sensorLength = 120;
	float speedFactor = 0.5f;
	public bool isShootable;
	float initXPos;
	bool isLaneSwitchable;
	int dir = -1;
	float hitDist = 10;
	public GameObject[] indicators;
	GameObject bgmObj;
	GameObject vfxObj;
	int currentWeaponId;
	
	public GameObject matBody;
	public Material[] myMaterials;
	public GameObject sensorTransmitter;
	float defSpeed;

	bool isTwoWayMode;
	bool isFreeRideMode;

	bool isDamageReady;

	bool isHonking;
	public AudioClip hornClip;
	public GameObject HeadLights;
	public GameObject DangerLights;
	// Use this for initialization
	void Start () {

		bgmObj = GameObject.FindGameObjectWithTag("bgm");
		vfxObj = GameObject.FindGameObjectWithTag("vfx");

		if (myMaterials.Length > 0) {
						matBody.GetComponent <Renderer> ().material = myMaterials [Random.Range (0, myMaterials.Length)];
				}

		playerVeh = GameObject.FindGameObjectWithTag("Player");
		gameManager = GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();
		// This per-car factor multiplies the game speed and is not a speed in units; defSpeed
		// remembers it as the ceiling for later acceleration.
		speed = Random.Range (0.2f, 0.5f);
		defSpeed = speed;
		initXPos = this.transform.position.x;
		// When indicators are set, at least two entries are expected, as both are switched off
		// here.
		if (indicators.Length > 0) {
						indicators [0].SetActive (false);
						indicators [1].SetActive (false);
				}

		int playCount = PlayerPrefs.GetInt("PREFS_PLAY_COUNT",0);
		
		if(gameManager.challengeType == InfRacer_GameManager.InfiniteRacer_ChallengeType.TwoWay)
		{
			isTwoWayMode = true;
		}
		else
		{
			isTwoWayMode = false;
		}
		
		if(gameManager.challengeType == InfRacer_GameManager.InfiniteRacer_ChallengeType.FreeRide){
			isFreeRideMode = true;
		} else
		{
			isFreeRideMode = false;
		}
	}

	// Update is called once per frame
	void Update () {
		// Nothing moves or is destroyed while time is frozen or the pause panel is open.
		if (Time.timeScale == 0 || gameManager.PanelPause.activeSelf) {
						return;
				}

		if (this.transform.position.z < playerVeh.transform.position.z - distBuffer) {
						Destroy (this.gameObject);
				}
		// Either check alone removes the car: 5 units behind the player, or more than 450 units
		// from it in any direction.
		if (Vector3.Distance (playerVeh.transform.position, this.transform.position) > 450) {
						Destroy (gameObject);
				}

		if (isDamageReady) {
						return;
				}

	

		DriveBasedOnTraffic ();
		if (isLaneSwitchable) {
						if (playerVeh.transform.position.z > this.transform.position.z - 30) {
								isLaneSwitchable = false;
								StartCoroutine (SwitchToTargetLane ());
						}
				}
		
		// With dir -1, game speed 10 and accelFactor 1 the car moves at -10 units a second; with
		// accelFactor 0 it moves at 10 times its own factor, such as 4 for 0.4.
		transform.Translate (Vector3.forward * (dir*gameManager.speed*gameManager.accelFactor + (1-gameManager.accelFactor)* gameManager.speed * speed) * Time.deltaTime );
	}

	IEnumerator SwitchToTargetLane(){
		// The lane change waits one frame before looking for nearby colliders.
		yield return null;
		Collider[] hitColliders = Physics.OverlapSphere(this.transform.position, 5);
		// One collider within radius 5 is taken as the car's own, so the change goes ahead only
		// when no other collider is that close.
		if (hitColliders.Length <=1) {
			float targetXPos = 0;
			// The lane is matched by exact float equality with LanePoints; a car starting anywhere
			// else gets a target x of 0 and no indicator.
			if (initXPos == gameManager.LanePoints [0]) {
				indicators[1].SetActive(true);
				targetXPos = gameManager.LanePoints [1];
			} else if (initXPos == gameManager.LanePoints [1]) {
					// Random.Range(0, 10) gives 0 to 9, so each neighbouring lane is chosen half
					// of the time.
					if (Random.Range (0, 10) < 5) {
						indicators[0].SetActive(true);
						targetXPos = gameManager.LanePoints [0];
					} else {
						indicators[1].SetActive(true);
						targetXPos = gameManager.LanePoints [2];
					}
			} else if (initXPos == gameManager.LanePoints [2]) {
					indicators[0].SetActive(true);
					targetXPos = gameManager.LanePoints [1];
			}
			
			float t = 0;
			// t climbs by a tenth of deltaTime per frame, about ten seconds to reach 1, but each
			// step lerps from the current x, so the car nears the target lane well before then.
			while (t < 1) {
					this.transform.position = Vector3.Lerp (this.transform.position, new Vector3 (targetXPos, this.transform.position.y,
			                                                                             this.transform.position.z), t);
					yield return null;
					t += Time.deltaTime * switchSpeed;
			}
		}
	}

	IEnumerator DestroyObjs(){
		gameManager.UpdateScore (50);
		fullBody.SetActive (false);
		explosion.SetActive (true);
		yield return new WaitForSeconds(0.3f);
		// Ending the horn and lane-change coroutines first keeps them from touching the car as it
		// is destroyed.
		StopAllCoroutines ();
		Destroy(this.gameObject);
	}
	
	void DriveBasedOnTraffic(){
		Vector3 sensorStartPos ;
		RaycastHit hit = new RaycastHit();
		float tmp = 0;
		sensorStartPos = sensorTransmitter.transform.position;
		// The ray starts at sensorTransmitter and runs hitDist units along the car's forward axis.
		if (Physics.Raycast (sensorStartPos, this.transform.forward, out hit, hitDist)) {
			if(hit.transform.tag=="traffic_veh"){
				// Speed drops by 0.05 every frame a car stays in front, so from 0.4 it reaches 0
				// in eight frames; the clamp keeps it between 0 and defSpeed.
				speed-=0.05f;
				speed= Mathf.Clamp(speed, 0, defSpeed);
			} else if(hit.transform.tag=="traffic_sig" && !isTwoWayMode){
				// A signal only stops cars outside two-way mode.
				speed= 0;
			}
			else if(hit.transform.tag=="Player" && isTwoWayMode && !isHonking){
				StartCoroutine(PlayHorn());
			}
			Debug.DrawLine(sensorStartPos, hit.point , Color.white);
		}
		else
		{
			// This adds 0.2 per second, so a stopped car with a 0.4 factor regains full speed
			// about two seconds after the way is clear.
			speed+=0.01f * Time.deltaTime * 20;
			speed= Mathf.Clamp(speed, 0, defSpeed);
		}
		
			
	}

	/// <summary>
	/// Any value other than 1 gives the short 20-unit sensor; 1 gives a 90-unit one.
	/// </summary>
	public void SetDirection(int di){
		dir = di;
		if(dir == 1){
			hitDist = 90;
		} else{
			hitDist = 20;
		}
	}
	
	/// <summary>
	/// isHonking blocks a new horn for about four seconds: five blinks of 0.4 seconds each, then a
	/// two-second wait.
	/// </summary>
	IEnumerator PlayHorn(){
		isHonking = true;
		float myVolSFX = PlayerPrefs.GetFloat("PREFS_SFX_VOL",1);
		GetComponent<AudioSource> ().volume = myVolSFX;
		GetComponent<AudioSource> ().PlayOneShot (hornClip);
		for(int i = 0; i < 5; i++){
			HeadLights.SetActive(false);
			yield return new WaitForSeconds(0.2f);
			HeadLights.SetActive(true);
			yield return new WaitForSeconds(0.2f);
		}
		HeadLights.SetActive(true);
		yield return new WaitForSeconds(2);
		isHonking = false;
	}
}
