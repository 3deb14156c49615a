/*
 * Fades a CanvasGroup in after a half-second pause, holds it for Delay seconds, then loads
 * LevelName if isLoadScene is set.
 */
using UnityEngine;
using System.Collections;

public class AlphaScript : MonoBehaviour 
{
	public string LevelName;
	
	public bool isLoadScene;
	
	public float Delay =1.5f;


	void Awake(){
		GetComponent<CanvasGroup>().alpha=0;
	}
	void Start () {
	
		StartCoroutine (SplashAndLoadGame());
	}
	
	IEnumerator SplashAndLoadGame()
	{
		yield return new WaitForSeconds(0.5f);
		
		// The counter grows by twice the frame time, so with Delay 1.5 the fade loop runs for
		// about 0.75 seconds.
		for (float a = 0.0f; a < Delay; a += Time.deltaTime * 2) {
			
			GetComponent<CanvasGroup>().alpha=a;
			yield return null;
		}
		
		yield return new WaitForSeconds (Delay);

		if(isLoadScene) {
			Application.LoadLevel (LevelName);
			
		}
	}
}
