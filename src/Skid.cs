/*
 * Moves a skid mark backward each frame by the game manager's speed times accelFactor, so it
 * scrolls with the road. It removes itself after one second.
 */
using UnityEngine;
using System.Collections;

public class Skid : MonoBehaviour 
{
	private InfRacer_GameManager gameManager;

	// Use this for initialization
	void Start () 
	{
		gameManager=GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();

		StartCoroutine(AutoDestroy());
	}

	// Update is called once per frame
	void Update () 
	{
		transform.Translate(-Vector3.forward*gameManager.speed*Time.deltaTime*gameManager.accelFactor);

	}

	IEnumerator AutoDestroy()
	{
		yield return new WaitForSeconds(1f);

		Destroy(gameObject);
	}
}
