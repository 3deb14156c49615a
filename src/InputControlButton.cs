/*
 * Turns a held on-screen accelerate or brake button into a call to the game manager on every frame
 * it stays pressed. The pointer handlers only record the press, and Update does the calling.
 * Releasing a button clears its static flag, and whenever neither flag is set the brake-release
 * call is made.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputControlButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	private bool pressing = false;
	InfRacer_GameManager gameManager;
	public enum InputType {Accel, Brake}
	public InputType inputT;
	/// <summary>
	/// The flags are static, so every button of either type shares them, and Start resets them when
	/// a button loads.
	/// </summary>
	public static bool isAccelPressed = false;
	public static bool isBrakePressed;
	// Use this for initialization
	void Start () {
		isAccelPressed = false;
		isBrakePressed = false;
		gameManager = GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();
	}
	
	public void OnInput()
	{
		if (inputT == InputType.Accel) {
						gameManager.OnAccelApplied ();
				} else if(inputT == InputType.Brake) {
						gameManager.OnBrakeApplied();
				}
	}
	
	
	/// <summary>
	/// Only the flag is set here, so the input call happens in Update once per frame for as long as
	/// the press lasts.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
		pressing = true;
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		pressing = false;
	}
	
	void Update()
	{
		if(pressing)
		{
			OnInput();
		} else if(inputT == InputType.Accel){
			isAccelPressed=false;
		} else if(inputT == InputType.Brake){
			isBrakePressed=false;
		}
		
		// This runs every frame that both flags are false, not only once at release.
		if(!isAccelPressed && !isBrakePressed){
			gameManager.OnBrakeReleased();
		}
	}
}
