using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves the player car sideways from device tilt, clamped to ±sideTargetPoint. It rolls and yaws
/// the car body and turns the steering wheel. It also fires passenger weapons, brakes on kerb
/// triggers, and ends the run or blinks the car on a traffic hit.
/// </summary>
public class InfRacer_Car4W : MonoBehaviour {

	/// <summary>
	/// Used as a symmetric bound, so the lane is -sideTargetPoint to +sideTargetPoint and the value
	/// is expected to be positive.
	/// </summary>
	public float sideTargetPoint;							// use to bound player into two sides

	public float sideSpeed = 5f;							// use to define player's side speed

	public float turnSpeed = 5f;							// use to set player's turn speed

	private float maxTurnAngle = 10f;						// use to set player's max rotation (angle)

	public float boostSpeed = 1.2f;							// use to set player's boost speed value

	public int health = 3;									// use to set player's health

	[HideInInspector]
	public bool isMovingLeft;								// use to check player is moving left??

	[HideInInspector]
	public bool isMovingRight;								// use to check player is moving right??

	public float minEngineSoundPitch = 0.75f;				// use to set engine's minimum sound in relation with player's speed

	public float maxEngineSoundPitch = 1.75f;				// use to set engine's maximum sound in relation with player's speed

	private float sideSpringSpeed = 10f;					// use to define player's side spring speed

	private bool isSensorMoving;							// use to check player is sensor moving??

	private Vector3 dir;									// use to store 3d vector

	private float initZPos;									// use to intialize player's Z position

	private float accel;									// use to intialize player's acceleration

	/// <summary>
	/// These two are not read in this class; only LowPassFilterFactor drives the filter.
	/// </summary>
	private float AccelerometerUpdateInterval = 1.0f / 60.0f;		// use to set accelerometer input update interval

	private float LowPassKernelWidthInSeconds = 1.0f;		// use to set lowpass filter kernel width

	/// <summary>
	/// Each filter call moves the stored value 8% of the way toward the raw accelerometer reading.
	/// </summary>
	private float LowPassFilterFactor = 0.08f;				// use to define lowpass filter used for accelerometer filter

	private Vector3 lowPassValue = Vector3.zero;			// use to set 3d lowpass value

	public GameObject FullBody;								// use to set player's full body

	public GameObject CarBody;								// use to set player's car body

	public GameObject[] Weapons;							// use to set player's weapons list

	public GameObject[] SrcPoints;							// use to set player's source points list

	public GameObject[] Heroes;								// use to set player's heroes list

	private InfRacer_GameManager gameManager;					// use to store game manager script reference

	private bool isShooting;								// use to check player is shooting??

	private float defSpeed;									// use to define player's speed

	public GameObject hitEffect;							// use to set player's hit effect

	private GameObject bgmObj;								// use to store background music object

	private GameObject vfxObj;								// use to store vfx object

	public GameObject NOS;									// use to set NOS object

	private MyVehicleProp myVehProp;						// use to store selected vehicle script reference

	private AudioSource carAudio;							// use to store carAudio component

	public GameObject DriverCam;							// use to store driver's camera 

	private float sideSpringFactor;							// use to define player's car body spring factor

	private float roundedAccelValue;						// use to define player's accel value after rounded 

	public GameObject LSkidEmitter;							// use to store left skid emitter

	public GameObject RSkidEmitter;							// use to store right skid emitter

	public GameObject LSparkEmitter;						// use to store left spark emitter

	public GameObject RSparkEmitter;						// use to store right spark emitter

	public GameObject CollisionSpark;						// use to store collision object

	void Start()
	{
		bgmObj = GameObject.FindGameObjectWithTag ("bgm");			// get background music object

		vfxObj = GameObject.FindGameObjectWithTag ("vfx");			// get vfx object

		myVehProp = this.gameObject.GetComponent<MyVehicleProp> ();		// get selected vehicle script component

		initZPos = this.transform.position.z;							// initialize player's z position

		// Throws if no active object tagged "GameM" exists, because GetComponent is called on the
		// result directly.
		gameManager = GameObject.FindGameObjectWithTag ("GameM").GetComponent<InfRacer_GameManager> ();		// get game manager script component

		for (int i = 0; i < Heroes.Length; i++) {

			Heroes [i].SetActive (true);								// set specific hero's object on position

		}

		// Captures the game manager speed at start as this car's default speed.
		defSpeed = gameManager.speed;

		// Seeds the filter with the current tilt so the filtered value does not ramp up from zero
		// in the first frames.
		lowPassValue = Input.acceleration;

		if (LSkidEmitter) {

			LSkidEmitter.SetActive (true);								// set left skid emitter used for ground drifting

		}

		if (RSkidEmitter) {

			RSkidEmitter.SetActive (true);								// set right skid emitter used for ground drifting

		}
			
		// steerWheel must be assigned in the inspector, or Start throws here.
		rot = steerWheel.transform.rotation;							// get steer wheel rotation

	}

	void SteerWheelControl()
	{
		if (isMovingLeft) {													// if player is currently moving on left then

			steerWheel.transform.localRotation = Quaternion.Slerp (steerWheel.transform.localRotation , Quaternion.Euler(new Vector3(0f,-40f,0f)),Time.deltaTime * 10f);		// rotate player's right tires in left direction

		} 

		else if ( isMovingRight) {											// if player is currently moving on right then

			steerWheel.transform.localRotation = Quaternion.Slerp (steerWheel.transform.localRotation , Quaternion.Euler(new Vector3(0f,40f,0f)),Time.deltaTime * 10f);		// rotate player's right tires on right direction

		}

		else{															// if player does not turning then

			steerWheel.transform.localRotation = Quaternion.Slerp (steerWheel.transform.localRotation , Quaternion.Euler(new Vector3(0f,0f,0f)),Time.deltaTime * 5f);			// reset player's tires in initial state

		}
	}

	void Update()
	{
		// After game over nothing below runs, so the car keeps its last position and rotation.
		if (gameManager.isGameOver) {												// if game is over then

			return;																	// return

		}
			
		// The displayed speed is curSpeed doubled and rounded, e.g. 37.3 becomes 74.6, shown as
		// 75.
		speedText.GetComponent<TextMesh> ().text = Mathf.RoundToInt((gameManager.curSpeed * 2)).ToString ();		// set player's current speed

		this.CarBody.transform.localRotation = Quaternion.Slerp(CarBody.transform.localRotation,								// set player's car smoothly in initial rotation
			Quaternion.Euler(new Vector3(CarBody.transform.localRotation.x,CarBody.transform.localRotation.y,0f)),
			Time.deltaTime * sideSpringSpeed);

		// Only x is written. y and z stay zero, so the length check below only caps tilt above 1 g
		// sideways.
		dir.x = Input.acceleration.x;									// get input from accelerometer

		if(dir.sqrMagnitude > 1)										// if 3d vector is greater than 1 then
			dir.Normalize();											// normalizes the 3d vector

		// Example: a tilt of 0.5 with deltaTime 0.016, sideSpeed 5 and accelFactor 1 gives
		// 0.5*0.016*5*4*2 = 0.32 units of sideways move this frame.
		dir *= Time.deltaTime * sideSpeed * 4f * (gameManager.accelFactor * 2f);		// calculate direction 

		// The car cannot slide sideways while stopped.
		if (gameManager.curSpeed > 0) {									// if player current speed is greater than 0 then

			this.transform.Translate (dir.x, 0f, 0f);						// set player's comming direction 

		}

		// Edge clamping and body tilt only run above speed 10.
		if (gameManager.curSpeed <= 10f) {								// if player current speed is less than 10 then

			return;														// return the execution

		}
		// Hard clamp to the lane edge, with the body eased back to no rotation while pinned there.
		if(this.transform.position.x >= sideTargetPoint)				// if player position is greater than side target point then
		{
			this.transform.position = new Vector3(sideTargetPoint,this.transform.position.y,this.transform.position.z);		// set player's position to side target point  
			CarBody.transform.rotation = Quaternion.Slerp (CarBody.transform.rotation,Quaternion.Euler (new Vector3 (0f,0f,0f)),Time.deltaTime * turnSpeed);	// make smoothly player's car body in initial state

		} 

		else if(this.transform.position.x <= -sideTargetPoint)			// if player position is less than negative side target point then
		{
			this.transform.position = new Vector3(-sideTargetPoint,this.transform.position.y,this.transform.position.z);		// set player's position to -side target point  
			CarBody.transform.rotation = Quaternion.Slerp (CarBody.transform.rotation,Quaternion.Euler (new Vector3 (0f,0f,0f)),Time.deltaTime * turnSpeed);	// make smoothly player's car body in initial state

		}
		else
		{
			// A ±0.1 dead zone on the filtered tilt picks the roll sign. The yaw target uses the
			// raw tilt: 2*10*x, so up to 20 degrees at x = 1.
			float filteredTiltX = LowPassFilterAccelerometer ().x;
			if (filteredTiltX > 0.1f) {				// if player's accelerometer value is greater than 0.1 then

				// Quaternion from the direction
				CarBody.transform.localRotation = Quaternion.Slerp(CarBody.transform.localRotation,
					Quaternion.Euler(new Vector3(CarBody.transform.localRotation.x,2f * maxTurnAngle * Input.acceleration.x,sideSpringFactor)),
					Time.deltaTime * sideSpringSpeed);

			} 

			else if(filteredTiltX < -0.1f){			// if player's accelerometer value is less than negative 0.1 then


				// Quaternion from the direction
				CarBody.transform.localRotation = Quaternion.Slerp(CarBody.transform.localRotation,
					Quaternion.Euler(new Vector3(CarBody.transform.localRotation.x,2f * maxTurnAngle * Input.acceleration.x,-sideSpringFactor)),
					Time.deltaTime * sideSpringSpeed);
				

			}

			else													// if player's accelerometer value is less than either greater than 0.1 or lesser than -0.1 then
			{

				// Reset the SpringFactor if we are not at borders
				CarBody.transform.localRotation = Quaternion.Slerp(CarBody.transform.localRotation,
					Quaternion.Euler(new Vector3(CarBody.transform.localRotation.x,2f * maxTurnAngle * Input.acceleration.x,0f)),
					Time.deltaTime * sideSpringSpeed);
				
			}

			// The wheel target is 10*10*x, so a full tilt of 1 turns the steering wheel about 100
			// degrees.
			steerWheel.transform.localRotation = Quaternion.Slerp(steerWheel.transform.localRotation ,			// rotate player's car steering wheel
				Quaternion.Euler (new Vector3 (0f,10f * maxTurnAngle * Input.acceleration.x,0f)), 
				Time.deltaTime * 10f);

		}
	}

	/// <summary>
	/// Fires weapon Weapons[weaponType] from the first srcNos source points. srcNos must not exceed
	/// the lengths of Heroes or SrcPoints, or indexing throws.
	/// </summary>
	IEnumerator ShootWithDelay(int srcNos,int weaponType)
	{
		// Vehicle ids 2 and 3 take the other branch, which always uses three source points and
		// only hero 0.
		if (myVehProp.vehId != 2 && myVehProp.vehId != 3) {						// if vehicle is not heavy mech and night-walker mech then			

			for (int i = 0; i < Heroes.Length; i++) {

				Heroes [i].SetActive (true);						// set active to all heroes

			}

			for (int i = 0; i < srcNos; i++) {

				Heroes [i].GetComponent< Animation> ().CrossFade ("hero_shoot");					// play shooting animation of specific hero


				Instantiate (Weapons [weaponType], SrcPoints [i].transform.position, SrcPoints [i].transform.rotation);		// shoot bullet

			}
				
			// Shoot pose for 0.7 s, then sit pose for 0.5 s before the heroes are hidden, 1.2 s in
			// all.
			yield return new WaitForSeconds (0.7f);
				
			for (int i = 0; i < srcNos; i++) {

				Heroes [i].GetComponent<Animation> ().CrossFade ("hero_sit");					// play sitting pose animation of all heroes

			}
				
			yield return new WaitForSeconds (0.5f);

			for (int i = 0; i < Heroes.Length; i++) {

				Heroes [i].SetActive (false);						// set inactive all heroes

			}

		} else {								// if player's vehicle is heavy mech or night-walker mech


			// Overrides the caller's count, so SrcPoints needs at least three entries for these
			// vehicles.
			srcNos = 3;

			for (int i = 0; i < srcNos; i++) {

				Heroes [0].GetComponent< Animation> ().CrossFade ("hero_shoot");				// play shooting animation of hero no 0


				Instantiate (Weapons [weaponType], SrcPoints [i].transform.position, SrcPoints [i].transform.rotation);		// shoot bullet

			}

			yield return new WaitForSeconds (0.7f);

			for (int i = 0; i < srcNos; i++) {

				Heroes [0].GetComponent<Animation> ().CrossFade ("hero_sit");					// play sitting pose animation of all heroes

			}

		}
		// Cleared only after the whole sequence, including the waits.
		isShooting = false;				// set isShooting flat to false

	}

	/// <summary>
	/// Tilt-driven variant: it moves at plain sideSpeed, without the accelFactor scaling that
	/// MoveRight applies.
	/// </summary>
	void SensorMoveRight ()
	{

		if (this.transform.position.x <= sideTargetPoint) {					

			// Quaternion from the direction
			CarBody.transform.localRotation = Quaternion.Slerp(CarBody.transform.localRotation,
				Quaternion.Euler(new Vector3(CarBody.transform.localRotation.x,CarBody.transform.localRotation.y,sideSpringFactor)),
				Time.deltaTime * sideSpringSpeed);

			isMovingLeft = false;											// reset isMovingLeft flag
			isMovingRight = true;											// set isMovingRight flag

			// MoveTowards never overshoots sideTargetPoint in one step.
			this.transform.position = Vector3.MoveTowards (this.transform.position, new Vector3 (sideTargetPoint, this.transform.position.y, this.transform.position.z), sideSpeed * Time.deltaTime);

		} else {															// if player position's value is greater than side target point then

			isMovingLeft = false;											// reset isMovingLeft flag
			isMovingRight = false;											// reset isMovingRight flag

		}
	
	}

	/// <summary>
	/// Hands this car's boostSpeed to the game manager and turns on the nitro effect.
	/// </summary>
	public void ApplyNOS()
	{
		gameManager.boostSpeed = boostSpeed;								// initialize boost speed form selected vehicle script
		gameManager.TurnONNOSEffect ();										// turn on nos effect
	}

	public void StopNOS()
	{
		// 1 is the value restored when nitro ends.
		gameManager.boostSpeed = 1f;										// set boost speed value to 1
		gameManager.TurnOffNOSEffect ();									// turn off nos effect

	}

	void SensorMoveLeft()
	{
		if (this.transform.position.x >= -sideTargetPoint) {

			// Quaternion from the direction
			CarBody.transform.localRotation = Quaternion.Slerp(CarBody.transform.localRotation,
				Quaternion.Euler(new Vector3(CarBody.transform.localRotation.x,CarBody.transform.localRotation.y,-sideSpringFactor)),
				Time.deltaTime * sideSpringSpeed);

			isMovingLeft = true;											// set isMovingLeft flag
			isMovingRight = false;											// reset isMovingRight flag

			this.transform.position = Vector3.MoveTowards (this.transform.position, new Vector3 (-sideTargetPoint, this.transform.position.y, this.transform.position.z), sideSpeed * Time.deltaTime);

		} else {															// if player position's value is less than negative side target point then

			isMovingLeft = false;											// reset isMovingLeft flag
			isMovingRight = false;											// reset isMovingRight flag

		}

	}

	void SensorChangeCarRotation ()
	{
		if (isMovingLeft) 													// if player is moving left then
		{
			// The sensor variant turns to half the max angle (5 degrees), while ChangeCarRotation
			// turns to the full 10.
			this.transform.rotation = Quaternion.Slerp (this.transform.rotation, Quaternion.Euler (new Vector3 (0f, -maxTurnAngle/2, 0f)), Time.deltaTime * turnSpeed);		// rotate player in left direction
		} 

		else if (isMovingRight) {											// if player is moving right then

			this.transform.rotation = Quaternion.Slerp (this.transform.rotation, Quaternion.Euler (new Vector3 (0f, maxTurnAngle/2, 0f)), Time.deltaTime * turnSpeed);		// rotate player in right direction

		}

		else {																// if player does not move then

			this.transform.rotation = Quaternion.Lerp (this.transform.rotation, Quaternion.Euler (new Vector3 (0f, 0f, 0f)), Time.deltaTime * turnSpeed);				// reset player in initial state

		}
	}

	void MoveRight ()
	{

		if (this.transform.position.x <= sideTargetPoint) {

			// Quaternion from the direction
			CarBody.transform.localRotation = Quaternion.Slerp(CarBody.transform.localRotation,
				Quaternion.Euler(new Vector3(CarBody.transform.localRotation.x,CarBody.transform.localRotation.y,sideSpringFactor)),
				Time.deltaTime * sideSpringSpeed);
			
			isMovingLeft = false;											// reset isMovingLeft flag
			isMovingRight = true;											// set isMovingRight flag

			this.transform.position = Vector3.MoveTowards (this.transform.position, new Vector3 (sideTargetPoint, this.transform.position.y, this.transform.position.z), sideSpeed * Time.deltaTime * (gameManager.accelFactor * 2f));		// move player to right side

		} else {															// if player position value is greater than side target point then

			isMovingLeft = false;											// reset isMovingLeft flag
			isMovingRight = false;											// reset isMovingRight flag

		}

	}
		
	/// <summary>
	/// Mirrors MoveRight. The move speed scales with accelFactor*2, so at accelFactor 0.5 it equals
	/// sideSpeed.
	/// </summary>
	void MoveLeft()
	{
		if (this.transform.position.x >= -sideTargetPoint) {

			// Quaternion from the direction
			CarBody.transform.localRotation = Quaternion.Slerp(CarBody.transform.localRotation,
				Quaternion.Euler(new Vector3(CarBody.transform.localRotation.x,CarBody.transform.localRotation.y,-sideSpringFactor)),
				Time.deltaTime * sideSpringSpeed);

			isMovingLeft = true;											// set isMovingLeft flag
			isMovingRight = false;											// reset isMovingRight flag

			this.transform.position = Vector3.MoveTowards (this.transform.position, new Vector3 (-sideTargetPoint, this.transform.position.y, this.transform.position.z), sideSpeed * Time.deltaTime * (gameManager.accelFactor * 2f));		// move player to left side

		} else {															// if player position value is less than negative side target point

			isMovingLeft = false;											// reset isMovingLeft flag
			isMovingRight = false;											// reset isMovingRight flag

		}

	}

	void ChangeCarRotation()
	{
		if(isMovingLeft)													// if player is moving left then
		{
			this.transform.rotation = Quaternion.Slerp (this.transform.rotation, Quaternion.Euler (new Vector3 (0f, -(maxTurnAngle), 0f)), Time.deltaTime * turnSpeed);		// rotate player in left direction
		}

		else if(isMovingRight) {											// if player is moving right then

			this.transform.rotation = Quaternion.Slerp (this.transform.rotation, Quaternion.Euler (new Vector3 (0f, maxTurnAngle, 0f)), Time.deltaTime * turnSpeed);		// rotate player in right direction

		}

		else{																// if player is does not move then

			this.transform.rotation = Quaternion.Lerp (this.transform.rotation, Quaternion.Euler (new Vector3 (0f, 0f, 0f)), Time.deltaTime * turnSpeed);				// set player in initial state

			// Only the straight-ahead branch zeroes the stored wheel angle.
			steerWheelAngle = 0f;
		}

	}

	void OnCollisionEnter(Collision col)
	{

		// One spark per contact point, all spawned at the first contact. Each is parented to the
		// car so it travels with it.
		foreach (ContactPoint contact in col.contacts) {

			GameObject sp = Instantiate (CollisionSpark, col.contacts [0].point, CollisionSpark.transform.rotation) as GameObject;		// create spark effect on player and traffic vehicle collision
			sp.transform.parent = this.transform;

		}

		if (col.transform.CompareTag ("traffic_veh")) {								// if player vehicle is collided with traffic vehicle then

			// Any traffic hit is fatal regardless of the starting health.
			health = 0;

			if (health == 0) {

				if (gameManager.challengeType == InfRacer_GameManager.InfiniteRacer_ChallengeType.FreeRide) {		// if challenge type is free ride then

					// In free ride the run continues, but accelFactor drops to 0.1, which also
					// slows sideways movement.
					gameManager.accelFactor = 0.1f;

					StartCoroutine (ReSpawnEffect ());							// activate re-spawn effect

				} else {														// if challenge type is not free ride then

					gameManager.GameOver ();									// show game over UI

				}



			}

		}

	}

	/// <summary>
	/// Runs every physics step while the car is inside a trigger, pushing it 0.1 units inward per
	/// step and braking.
	/// </summary>
	void OnTriggerStay(Collider col)
	{
		if (col.transform.tag == "left") {										// if player vehicle is on trigger left

			gameManager.OnBrakeApplied ();										// Apply brakes
			this.transform.position = new Vector3 (this.transform.position.x + 0.1f, this.transform.position.y, this.transform.position.z);		// push player's position away from left side
			LSparkEmitter.SetActive (true);										// activate left spark emitter

		} 
		else if (col.transform.tag == "right") {								// if player vehicle is on trigger right

			gameManager.OnBrakeApplied ();										// Apply brakes
			this.transform.position = new Vector3 (this.transform.position.x - 0.1f, this.transform.position.y, this.transform.position.z);		// push player's position away from right side
			RSparkEmitter.SetActive (true);										// activate right spark emitter

		} 

		else {																	// if player vehicle is does not exist on trigger to apply drift

			gameManager.OnBrakeReleased ();										// Release Brakes
			LSparkEmitter.SetActive (false);									// deactivate left spark emitter
			RSparkEmitter.SetActive (false);									// deactivate right spare emitter

		}
	}

	void OnTriggerExit(Collider col)
	{
		// Leaving a kerb only turns off that side's sparks.
		if (col.transform.tag == "left") {										// if player vehicle is on left trigger

			gameManager.OnBrakeReleased ();										// Release Brakes
			LSparkEmitter.SetActive (false);									// deactivate left spark emitter

		}
		if (col.transform.tag == "right") {										// if player vehicle is on right trigger

			gameManager.OnBrakeReleased ();										// Release Brakes
			RSparkEmitter.SetActive (false);									// deactivate right spark emitter

		}

	}

	/// <summary>
	/// Six off/on blinks of 0.1 s each, 1.2 s in all, ending with the body visible.
	/// </summary>
	IEnumerator ReSpawnEffect()																		// activate re-spawn effect
	{
	
		for (int i = 0; i < 6; i++) {

			FullBody.SetActive (false);

			yield return new WaitForSeconds (0.1f);

			FullBody.SetActive (true);

			yield return new WaitForSeconds (0.1f);
		}

		FullBody.SetActive (true);

	}

	/// <summary>
	/// Shows hitEffect for 0.4 s.
	/// </summary>
	IEnumerator PlayHitEffect()															// activate hit effect
	{
		hitEffect.SetActive (true);

		yield return new WaitForSeconds (0.4f);

		hitEffect.SetActive (false);

	}

	/// <summary>
	/// Exponential smoothing. Each call advances the state, so calling it more than once per frame
	/// smooths faster.
	/// </summary>
	private Vector3 LowPassFilterAccelerometer()										// activate low pass filter on accelerometer
	{

		lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
		return lowPassValue;

	}

	public GameObject steerWheel;

	Quaternion rot;

	public float curSteerAngle;

	private float oldAngle;

	private float newAngle;

	private float timer;

	private float steerWheelRotateFactor = 1.0f;

	private float angleChangeTimer;

	private float steerwheelOffset;

	public float steerWheelAngle;

	public float lowestSpeedAtSteer = 45f;

	public float lowSpeedSteerAngle = 32f;

	public float highSpeedSteerAngle = 1f;

	public GameObject speedText;

}
