/*
 * Destroys its own object 0.2 seconds after Start, for short-lived spark effects.
 */
using UnityEngine;
using System.Collections;

public class SparkAutoDestroy : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(AutoDestroy());
	}
	
	IEnumerator AutoDestroy()
	{
		yield return new WaitForSeconds(0.2f);

		Destroy(gameObject);
	}
}
