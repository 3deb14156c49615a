/*
 * Plays a tutorial once. It hides every step, and if the tutorial is unseen, waits four seconds
 * and then shows each step for four seconds before marking it seen.
 */
using UnityEngine;
using System.Collections;

public class TutoManager : MonoBehaviour 
{
	public GameObject[] tutoSeq;

	// Use this for initialization
	void Start () 
	{
		for(int i=0;i<tutoSeq.Length;i++)
		{
			tutoSeq[i].SetActive(false);
		}

		int isTuto=PlayerPrefs.GetInt("PREFS_TUTO",0);

		if(isTuto==0)
		{
			StartCoroutine(ShowSeq());
		}
	}

	IEnumerator ShowSeq()
	{
		yield return new WaitForSeconds(4f);

		for(int i=0;i<tutoSeq.Length;i++)
		{
			tutoSeq[i].SetActive(true);

			// Animator state names are 1-based, so element 0 plays tuto1.
			tutoSeq[i].GetComponent<Animator>().CrossFade("tuto"+(i+1), 0.1f);

			yield return new WaitForSeconds(4f);

			tutoSeq[i].SetActive(false);
		}

		// Leaving before this point never sets the flag, so the tutorial replays.
		PlayerPrefs.SetInt("PREFS_TUTO",1);
	}
}
