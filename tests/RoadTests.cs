/*
 * Road tests that start a first race in the constructor and then drive with Cruise at a fixed
 * speed until a condition holds or a time limit runs out. They check that road pieces scroll and
 * are recycled, that obstacles leave and animals start running, and how a traffic signal rates a
 * pass, read from the popup's sprite name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoadTests : Play
{
	public RoadTests() { Race(1, 1); }

	/// <summary>
	/// The popup sprite's name tells which signal outcome was reported.
	/// </summary>
	static string Popup { get { return Get<Image>("PopupInfoPanel").sprite.name; } }

	[Fact]
	public void RoadScrollsAndIsRecycledWhileAnimalsRunAndObstaclesLeave()
	{
		Assert.DoesNotContain(Engine.Objects, g => g.name == "SkidMark");
		GameObject first = Obj("City1(Clone)"), barrier = Obj("Barrier");
		Transform deer = Obj("Deer").transform;
		float barrierZ = barrier.transform.position.z, deerZ = deer.localPosition.z;
		Do("wait 0.5");
		Assert.True(barrier.transform.position.z < barrierZ);
		Assert.True(WaitFor(() => barrier == null, 3f));
		Assert.True(Cruise(30, 30f, () => Get<Animation>("Deer").state == "run"));
		Do("wait 0.5");
		Assert.True(deer.localPosition.z > deerZ);
		// Recycling keeps four envi pieces, with one of them moved beyond z 1200.
		Assert.True(Cruise(30, 20f, () => first == null));
		Assert.Equal(4, All("envi").Length);
		Assert.Contains(All("envi"), g => g.transform.position.z > 1200f);
	}

	[Fact]
	public void AGreenSignalPassedBeforeItChangesCountsNoViolation()
	{
		Assert.True(Cruise(38, 60f, () => Shown("PopupInfoPanel")));
		Assert.Equal("PopupGo", Popup);
		Assert.Equal("TrafficUIOn", Get<Animator>("SignalUI").state);
		// At speed 38 the car passes the signal before it turns off, so the popup stays PopupGo
		// and the green light stays shown.
		Cruise(38, 5f);
		Assert.Equal("TrafficUIOff", Get<Animator>("SignalUI").state);
		Assert.Equal("PopupGo", Popup);
		Assert.True(Shown("SignalGreenLight"));
	}

	[Fact]
	public void ASignalThatTurnsRedBeforeTheCarPassesCountsAViolation()
	{
		Assert.True(Cruise(38, 60f, () => Shown("PopupInfoPanel")));
		Assert.Equal("PopupGo", Popup);
		// Slowing to 14 lets the signal turn red first, which switches the popup to
		// PopupViolation.
		Assert.True(Cruise(14, 15f, () => Popup == "PopupViolation"));
		Assert.True(Shown("SignalRedLight"));
	}
}
