/*
 * Spawns a ghost sprite ahead of the player at intervals and fades it in. After 3 seconds it
 * locates the Player-tagged object, and only then does Update move it backward at the game
 * manager's speed, with a sideways drift for two of its views. RePos picks one random view, hides
 * the others and places the ghost at the player's x position.
 */
using UnityEngine;
using System.Collections;

public class Ghost : MonoBehaviour {

	private InfRacer_GameManager gameManager;
	private GameObject playerVeh;
	private bool isFound;
	public GameObject[] ghostView;

	void Start () {
	
		gameManager = GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();
		StartCoroutine(DelayAndFind());
		// The first reposition comes at 30 s, then every 10 s; the delay leaves time for
		// DelayAndFind to set playerVeh, which RePos reads.
		InvokeRepeating("RePos",30f,10f);
	}
	
	// Update is called once per frame
	void Update () {
		if(isFound){
			// Views 1 and 2 drift at a steady 1 unit per second: the Lerp target is always 10
			// units away, so each frame moves 10 × 0.1 × deltaTime.
			if(ghostView[1].activeSelf){
				// Drifts slowly sideways toward a point 10 units off.
				transform.position = Vector3.Lerp(transform.position,new Vector3(transform.position.x+10,transform.position.y,transform.position.z),Time.deltaTime*0.1f);
			}
			else if(ghostView[2].activeSelf){
				transform.position = Vector3.Lerp(transform.position,new Vector3(transform.position.x-10,transform.position.y,transform.position.z),Time.deltaTime*0.1f);
			}
			
			// Moves along its local backward axis at the game manager's speed scaled by
			// accelFactor.
			transform.Translate(-Vector3.forward * gameManager.speed * Time.deltaTime * gameManager.accelFactor);
		}
	}
	
	IEnumerator DelayAndFind ()
	{
		yield return new WaitForSeconds(3f);
		playerVeh = GameObject.FindGameObjectWithTag("Player");
		isFound = true;
	}

	public void RePos(){
		
		int rand = Random.Range(0,ghostView.Length);
		for(int i=0;i<ghostView.Length;i++){
			if(rand == i){
				ghostView[i].SetActive(true);
			}
			else{
				ghostView[i].SetActive(false);
			}			
		}
		StartCoroutine(FadeIn(rand));

		// Sets alpha to 0 so the chosen view starts invisible while FadeIn raises it.
		ghostView[rand].GetComponent<SpriteRenderer>().color = new Color(ghostView[rand].GetComponent<SpriteRenderer>().color.r,ghostView[rand].GetComponent<SpriteRenderer>().color.g,ghostView[rand].GetComponent<SpriteRenderer>().color.b,0);

		transform.position = new Vector3(playerVeh.transform.position.x,1,60);
	}
	
	IEnumerator FadeIn(int index){
	
		float t;
		for(t=0f;t<1f;){
			ghostView[index].GetComponent<SpriteRenderer>().color = new Color(ghostView[index].GetComponent<SpriteRenderer>().color.r,ghostView[index].GetComponent<SpriteRenderer>().color.g,ghostView[index].GetComponent<SpriteRenderer>().color.b,t);
			
			yield return null;
			// Alpha rises 1.2 per second, so the fade lasts about 0.83 s.
			t+=Time.deltaTime*1.2f;
		}
	}

}
