/*
 * Builds the road from environment prefabs and keeps it going without end. LoadEnvi loads the
 * prefabs and starts the build, which places minNoOfPlatform chunks end to end before letting
 * chunks move. Each chunk that passes behind hands itself to RePosition, which sends it, or a new
 * chunk in its place, to the far end. FillGap then snaps the chunks back together. With random
 * generation a timer moves the zone on every 20 seconds; otherwise each new chunk takes the next
 * prefab in turn.
 */
using UnityEngine;
using System.Collections;

public class PlatformManager : MonoBehaviour {
	public static PlatformManager instance;
	public Vector3 startPos;
	public GameObject[] platform;
	public ArrayList platformArrayList;
	int Count;
	public int minNoOfPlatform = 4;
	int zoneId;
	int prevZoneId;
	public bool isRandomGen;

	void Awake(){
		// Chunks reach the manager through this static field, so only one manager is expected per
		// scene.
		instance = this;
	}

	// Use this for initialization
	void Start () {
		platformArrayList = new ArrayList();
		prevZoneId = zoneId;
	}

	public void LoadEnvi(int enviId){
		platform = Resources.LoadAll<GameObject> ("MyEnvi" + enviId);
		// An empty result for the requested environment falls back to the prefabs in MyEnvi2.
		if (platform.Length <= 0) {
			platform = Resources.LoadAll<GameObject>("MyEnvi2");
				}
		if (isRandomGen) {
						InvokeRepeating ("ChangeZones", 20, 20);
				}
		StartCoroutine (GenerateInitialPlatforms());
	}

	void ChangeZones(){
		prevZoneId = zoneId;
		zoneId ++;
		if(zoneId > platform.Length-1){
			zoneId = 0;
		}
	}

	IEnumerator GenerateInitialPlatforms(){
		yield return new WaitForSeconds(1);
		for (int i=0; i< minNoOfPlatform; i++) {
						// With four platforms the chunks start at z 0, 432, 864 and 1296.
						GameObject temp = (GameObject)Instantiate (platform [zoneId], new Vector3 (0, 0, i * 
			                                                                                             PlatformChunk.chunkLength), 
			                                                 Quaternion.identity);
			platformArrayList.Add (temp);
			if(!isRandomGen){
				zoneId ++;
			}
			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(0.5f);
		StartCoroutine(FillGap ());

		// Setting isReady only after the first placement keeps chunks from moving while they are
		// still being spawned.
		PlatformChunk.isReady = true;

	}

	IEnumerator FillGap(){
		yield return new WaitForSeconds(0.5f);
		// Only the first two objects tagged envi are used, and chunks[1] decides where chunks[0]
		// goes.
		GameObject[] chunks = GameObject.FindGameObjectsWithTag ("envi");
		float t = 0;
		while (t < 0.5f) {
			// chunks[0] is snapped one chunk length in front of or behind chunks[1], keeping the
			// side it is already on.
			if(chunks[0].transform.position.z < chunks[1].transform.position.z){
						chunks [0].transform.position = chunks [1].transform.position - new Vector3(0, 0, PlatformChunk.chunkLength);
			}
			else{
				chunks [0].transform.position = chunks [1].transform.position
					+ new Vector3(0, 0, PlatformChunk.chunkLength);
			}
			yield return null ;
			// t rises by thirty times deltaTime, so the loop stops after about a sixtieth of a
			// second, a frame or two at typical frame rates.
			t += Time.deltaTime * 30.0f;
		}
	}
	
	internal void RePosition(Transform temp){
		if (isRandomGen) {
						// prevZoneId changes only in ChangeZones, which sets it to the zone just
						// left before moving on. So after the first zone change, with more than
						// one prefab loaded, the two differ and each passing chunk is replaced
						// instead of reused.
						if (zoneId != prevZoneId) {
								Destroy (temp.gameObject);
								// With four platforms the new chunk goes to z 1296, the far end of
								// the chain.
								Instantiate (platform [zoneId], new Vector3 (0, 0, (minNoOfPlatform - 1)
	                                                                             * PlatformChunk.chunkLength), 
			             Quaternion.identity);
						} else {
								// A reused chunk gets a fresh signal roll and its extra objects
								// are reset before it is moved.
								temp.GetComponent<PlatformChunk> ().ResetSignal ();
				if(temp.GetComponent<PlatformChunk>().EnableObjs.Length >0){
					temp.GetComponent<PlatformChunk>().ResetObjs();
				}
				temp.position = new Vector3 (0, 0, (minNoOfPlatform - 1)
				                                  * PlatformChunk.chunkLength);
			}
		} else {
						// zoneId wraps here before use, as it is left one past the last prefab
						// used.
						if (zoneId >= platform.Length) {
							zoneId = 0;
						}
						Destroy (temp.gameObject);
						Instantiate (platform [zoneId], new Vector3 (0, 0, (minNoOfPlatform - 1)
		                                                                     * PlatformChunk.chunkLength), 
		             Quaternion.identity);
						zoneId++;
				}
		StartCoroutine (FillGap ());
	}

}
