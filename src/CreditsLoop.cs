/*
 * Scrolls a credits panel upward at a fixed speed in physics steps, and jumps it back to initYPos
 * once it passes endYPos.
 */
using UnityEngine;

public class CreditsLoop : MonoBehaviour 
{
	private Vector3 initPos;

	public float initYPos=-200f;

	public float endYPos=1100f;

	private float speed=150f;

	// Use this for initialization
	void Start () 
	{
		initPos=new Vector3(0,initYPos,0);

		gameObject.GetComponent<RectTransform>().localPosition=initPos;
	}

	void OnEnable()
	{
		// This resets the panel on each re-enable so the credits restart from the bottom. On the
		// first enable, Start has not run yet, so initPos is still zero.
		gameObject.GetComponent<RectTransform>().localPosition=initPos;
	}

	void FixedUpdate () 
	{
		if(gameObject.GetComponent<RectTransform>().localPosition.y>endYPos)
		{
			gameObject.GetComponent<RectTransform>().localPosition=initPos;
		}

		gameObject.GetComponent<RectTransform>().Translate (Vector3.up * Time.fixedDeltaTime *speed );
	}
}
