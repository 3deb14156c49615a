/*
 * Checks driving in a race in environment 1, challenge 1: pedals, tilt steering between the road
 * edges, kerb contact, camera cycling and cockpit details. Play's constructor runs first and
 * resets the game, so each test gets a fresh race from Race.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests : Play
{
	public DrivingTests() { Race(1, 1); }

	static AudioSource[] CarSounds { get { return Obj("PlayerVFX").GetComponents<AudioSource>(); } }

	[Fact]
	public void HeldAcceleratorSpeedsUpAndBrakeSlowsDown()
	{
		Do("press Accel", "wait 3");
		int fast = Speed();
		Assert.InRange(fast, 20, 39);
		Assert.NotEqual(1f, CarSounds[0].pitch);
		Do("release Accel", "press Brake", "wait 1");
		// With fast at 30, one second of braking must bring the reading to 15 or less.
		Assert.InRange(Speed(), 0, fast / 2);
		Do("release Brake", "wait 1");
		Assert.InRange(Game.accelFactor, 0f, 0.2f);
	}

	[Fact]
	public void TiltSteersWithinTheRoadEdges()
	{
		Do("press Accel", "wait 3", "tilt 0.5", "wait 0.2");
		float x = Car.transform.position.x;
		Assert.InRange(x, 2.1f, 5.9f);
		Do("wait 2");
		// Held tilt pins the car at exactly x = 6 on the right, and full left tilt pins it at -6.
		Assert.Equal(6f, Car.transform.position.x);
		Do("tilt -1", "wait 3");
		Assert.Equal(-6f, Car.transform.position.x);
	}

	[Fact]
	public void KerbBrakesAndPushesTheCarBack()
	{
		Do("press Accel", "wait 1.5", "release Accel");
		Assert.InRange(Speed(), 1, 20);
		Do("tilt -1");
		// LSpark appearing marks contact with the left kerb, after which accelFactor must fall
		// below 60% of its value within a second.
		Assert.True(WaitFor(() => Shown("LSpark"), 5f));
		float accel = Game.accelFactor;
		Do("wait 1");
		Assert.True(Game.accelFactor < accel * 0.6f);
		Assert.True(Car.transform.position.x > -7f);
	}

	[Fact]
	public void CameraCyclesTopDriverRearAndTheChaseCameraFollows()
	{
		Do("tap GameManager ChangeCam");
		Assert.True(Shown("TopCam"));
		Assert.False(Shown("RearCam") || Shown("DriverCam"));
		Do("tap GameManager ChangeCam");
		Assert.True(Shown("DriverCam"));
		Assert.False(Shown("TopCam") || Shown("RearCam"));
		Do("tap GameManager ChangeCam", "wait 3");
		Assert.True(Shown("RearCam"));
		Vector3 cam = Obj("RearCam").transform.position, car = Car.transform.position;
		Assert.InRange(car.z - cam.z, 9f, 11f);
		Assert.InRange(cam.y - car.y, 4.5f, 5.5f);
	}

	[Fact]
	public void HornWheelsHandAndSpeedometerRespond()
	{
		Do("tap GameManager OnHornApplied");
		Assert.Equal("Horn", CarSounds[1].lastPlayed.name);
		Quaternion wheel = Obj("Wheel0").transform.localRotation;
		Do("press Accel", "wait 2");
		Assert.NotEqual(wheel, Obj("Wheel0").transform.localRotation);
		// The speedometer shows curSpeed doubled and rounded: 12.3 gives "25".
		Assert.Equal(Mathf.RoundToInt(Game.curSpeed * 2).ToString(), Get<TextMesh>("SpeedText").text);
		Do("wait 2");
		Assert.Contains(Get<Animation>("Hand").state, new[] { "hand_idle", "hand_wave", "hand_gear" });
	}
}
