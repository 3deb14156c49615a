/*
 * Moves one road chunk toward negative z once the platform manager reports that setup is done, and
 * returns it for recycling after one chunk length has passed. In modes other than TwoWay, Timer
 * and FreeRide, a chunk that has a signal starts red or green at random. The signal flips five
 * seconds after ChangeSignal and counts a violation if StopSignalCoroutine is called while it is
 * red. Extra objects are turned on four seconds after Start and reset when the chunk is reused.
 */
using UnityEngine;
using System.Collections;

public class PlatformChunk : MonoBehaviour {

	/// <summary>
	/// Shared by every chunk and by PlatformManager for spacing, so chunks are laid one length
	/// apart.
	/// </summary>
	public static float chunkLength = 432;
	public static float speed;
	private Vector3 vMin;
	private Vector3 vMax;
	/// <summary>
	/// Set by PlatformManager after the first chunks are placed; until then no chunk moves.
	/// </summary>
	public static bool isReady;
	InfRacer_GameManager gameManager;

	// Signal traffic handling

	public bool isSignalAvailable;
	public GameObject Signal;
	public Material matSignal;
	public Texture signalRed;
	public Texture signalGreen;
	bool isSignalRed;
	GameObject playerVeh;
	IEnumerator couroutine;
	bool isSignal;

	public GameObject EntryTrigger;
	public GameObject ExitTrigger;

	public GameObject[] EnableObjs;
	
	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();

			// In these three modes the signal is hidden and left green, and isSignal makes
			// ChangeSignal and StopSignalCoroutine return at once.
			if(gameManager.challengeType == InfRacer_GameManager.InfiniteRacer_ChallengeType.TwoWay || gameManager.challengeType == InfRacer_GameManager.InfiniteRacer_ChallengeType.Timer
			   || gameManager.challengeType == InfRacer_GameManager.InfiniteRacer_ChallengeType.FreeRide){
						if (isSignalAvailable) {
								Signal.SetActive (false);
								matSignal.mainTexture = signalGreen;
								isSignal = false;
						}
				} else {
						if (isSignalAvailable) {
								// The entry and exit triggers stay off for two seconds so they are
								// not hit while the first chunks are still being placed and moved.
								EntryTrigger.SetActive(false);
								ExitTrigger.SetActive(false);
								StartCoroutine(EnableAfterDelay());
								Signal.SetActive (true);
								isSignal = true;
						}
				}
		if (EnableObjs.Length > 0) {
						StartCoroutine(EnableObjects());
				}
		ResetSignal ();
		// ChangeSignal makes a fresh one each time the car enters, so a reused chunk flips again.
		couroutine = SignalOnOff ();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (isReady) {
			// The move uses fixedDeltaTime because it runs in FixedUpdate; an accelFactor of 0
			// leaves the chunk still.
			transform.Translate (-Vector3.forward * gameManager.speed * Time.fixedDeltaTime * gameManager.accelFactor);
		}
		// With the default length of 432, the chunk is recycled once its z reaches -432.
		if(this.transform.position.z <= -chunkLength)
		{
			PlatformManager.instance.RePosition(this.transform);
		}
	}

	IEnumerator EnableObjects(){
		yield return new WaitForSeconds (4);
		for(int i=0; i<EnableObjs.Length;i++){
			EnableObjs[i].SetActive(true);
		}
	}

	IEnumerator SignalOnOff(){
		yield return new WaitForSeconds(5);
		// An enabled BoxCollider is what makes the signal red and blocking, so its state decides
		// which way the flip goes.
		if (Signal.GetComponent<BoxCollider> ().enabled) {
			Signal.GetComponent<BoxCollider>().enabled = false;
			matSignal.mainTexture = signalGreen;
			isSignalRed = false;
			gameManager.ShowTrafficGreen();
			gameManager.ShowGoPopup();
		} else {
			Signal.GetComponent<BoxCollider>().enabled = true;
			matSignal.mainTexture =  signalRed;
			isSignalRed = true;
			gameManager.ShowTrafficRed();
		}
		// The traffic panel shown by ChangeSignal is hidden once the flip is done.
		gameManager.HideTrafficPanel();
	}

	public void ChangeSignal(){
		if (!isSignal) {
						return;
				}
		gameManager.ShowTrafficPanel ();
		couroutine = SignalOnOff ();
		StartCoroutine (couroutine); 
	}

	public void StopSignalCoroutine(){
		if (!isSignal) {
						return;
				}
		// A coroutine that has already finished can be stopped here without effect; the violation
		// depends only on whether the light is red now.
		StopCoroutine (couroutine);
		gameManager.HideTrafficPanel ();
		if (isSignalRed) {
			gameManager.UpdateTrafficViolation();
		}
	}

	public void ResetObjs(){
		for(int i=0; i< EnableObjs.Length; i++){
			// Each enabled object is expected to carry a RoadAnimal component.
			EnableObjs[i].GetComponent<RoadAnimal>().ResetPos();
		}
	}

	IEnumerator EnableAfterDelay(){
		yield return new WaitForSeconds(2);
		EntryTrigger.SetActive(true);
		ExitTrigger.SetActive(true);
	}

	public void ResetSignal(){
		if (isSignalAvailable) {
						if (gameManager.challengeType == InfRacer_GameManager.InfiniteRacer_ChallengeType.TwoWay || gameManager.challengeType == InfRacer_GameManager.InfiniteRacer_ChallengeType.Timer
						    || gameManager.challengeType == InfRacer_GameManager.InfiniteRacer_ChallengeType.FreeRide) {
								if (isSignalAvailable) {
										Signal.SetActive (false);
										matSignal.mainTexture = signalGreen;
										isSignal = false;
								}
						} else {
								// Random.Range(0, 10) gives 0 to 9, and 3 to 9 means red, so a
								// signal starts red seven times in ten.
								if (Random.Range(0,10) >= 3) {
										Signal.GetComponent<BoxCollider>().enabled = true;
										matSignal.mainTexture =  signalRed;
										gameManager.ShowTrafficRed();
										isSignalRed = true;
								} else {
										Signal.GetComponent<BoxCollider>().enabled = false;
										matSignal.mainTexture = signalGreen;
										gameManager.ShowTrafficGreen();
										isSignalRed = false;
								}
						}
				}
	}
}
