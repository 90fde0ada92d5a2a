/*
 * Drives a water scene through scripted touch commands and checks its reactions: the help text,
 * the background colour, music pitch and volume, buoyancy and ropes, bubbles, depth sound and
 * camera zoom. Each test builds a fresh Host around a new WaterScene, feeds it command strings
 * through host.Do, and then reads the scene's components directly.
 */
using UnityEngine;
using Xunit;

public class WaterTests : EngineTest
{
	Host host;
	WaterScene water { get { return host.water; } }
	/// <summary>
	/// FindObjectsOfTypeAll also returns inactive objects, so a rope still counts here until its
	/// LineRenderer is destroyed.
	/// </summary>
	int ropes { get { return Resources.FindObjectsOfTypeAll<LineRenderer>().Length; } }

	public WaterTests()
	{
		// xUnit constructs the class again for every test, so no scene state carries over between
		// tests.
		host = new Host(new WaterScene());
	}

	[Fact]
	public void AStrokeFollowingTheGuideAfterAGoodPauseRaisesGoodness()
	{
		TouchTester tester = water.tester;
		// This short 0.3 second stroke is expected not to count as a good move. It only sets up
		// the 0.5 second pause that the judged stroke follows.
		host.Do("down 320 1100", "move 320 930 0.3", "up");
		Assert.False(tester.goodMove);
		host.Do("wait 0.5", "down 320 1100", "move 320 250 1.5");
		Assert.True(tester.allGood);
		Assert.InRange(tester.goodness, 0.7f, 0.8f);
		Assert.Equal(Color.Lerp(tester.badColor, tester.goodColor, tester.goodness), water.mainCamera.backgroundColor);
		// The helper maps trackY from pixels onto a 1136-unit span centred on zero. For example,
		// trackY equal to Screen.height gives 568, and zero gives -568.
		Assert.Equal((tester.trackY / Screen.height - 0.5f) * 1136, tester.helper.localPosition.y, 3);
	}

	[Fact]
	public void WithoutTrackingTheHelpTextSaysTooFastOrTooSlow()
	{
		water.tester.trackPoint = false;
		water.music.adjustPitch = true;
		host.Do("down 320 1100", "move 320 930 0.3", "up", "wait 0.5", "down 320 1100", "move 320 200 1.5");
		Assert.Equal(string.Empty, water.tester.helpText.text);
		Assert.Equal(water.tester.goodness, water.music.audio.volume);
		host.Do("move 320 1100 0.5");
		Assert.Equal("Too fast", water.tester.helpText.text);
		Assert.Equal(1 + water.tester.paceFactor, water.music.audio.pitch);
		host.Do("move 320 1090 0.5");
		Assert.Equal("Too slow", water.tester.helpText.text);
	}

	[Fact]
	public void BuoyancyLiftsTheBodyBySubmersionAndHoldsItAtMaxDepth()
	{
		water.buoyancy.buoyancyForce = Vector3.up * 20;
		host.Do("wait 0.5");
		Assert.True(water.body.velocity.y > 0);
		Assert.Equal(1f, water.body.drag);
		// At y -0.25 the body is only partly under water, and one 0.02 second step should halve
		// the drag from 1 to 0.5.
		water.body.transform.position = new Vector3(0, -0.25f, 0);
		Engine.Step(0.02f);
		Assert.Equal(0.5f, water.body.drag, 3);

		water.buoyancy.useRopes = false;
		water.buoyancy.buoyancyForce = Vector3.zero;
		// With no force and no ropes, a body placed just above -30 should settle between -30.25
		// and -30.
		water.body.transform.position = new Vector3(0, -29.9f, 0);
		water.body.velocity = Vector3.zero;
		host.Do("wait 2");
		Assert.InRange(water.body.transform.position.y, -30.25f, -30f);
	}

	[Fact]
	public void ATouchMakesOneRopeThatPullsTheBodyAndSnapsOnASlowDrag()
	{
		host.Do("down 320 568");
		Assert.Equal(1, ropes);
		Vector3 anchor = Resources.FindObjectsOfTypeAll<LineRenderer>()[0].transform.position;
		Assert.Equal(0f, anchor.z, 4);
		host.Do("move 320 900 1");
		Assert.True(water.body.transform.position.y > -4);
		host.Do("up");
		Assert.Equal(0, ropes);

		// A 10-pixel drag spread over 3 seconds counts as slow, so the rope should snap with one
		// sound and one vibration.
		host.Do("down 320 600", "move 320 300 1", "move 320 290 3");
		Assert.Equal(1, water.buoyancy.ropeSnapAudio.oneShots);
		Assert.Equal(1, Handheld.vibrations);
		Assert.Equal(0, ropes);
	}

	[Fact]
	public void WithCheckHitATouchThatMissesTheBodyMakesNoRope()
	{
		water.buoyancy.checkHit = true;
		host.Do("down 20 20");
		Assert.Equal(0, ropes);
		Vector3 body = water.mainCamera.WorldToScreenPoint(water.body.transform.position);
		host.Do("up", "down " + (int)body.x + " " + (int)body.y);
		Assert.Equal(1, ropes);
	}

	[Fact]
	public void WithoutRopesUpwardFlicksPushAndAFastSwipeDownMakesBubbles()
	{
		water.buoyancy.useRopes = false;
		water.buoyancy.touchSensitivity = 100;
		host.Do("wait 0.5", "down 320 100", "move 320 1100 1");
		Assert.True(water.body.velocity.y > 0);
		host.Do("move 320 100 0.5");
		Assert.True(water.bubbles.enableEmission);
		Assert.Equal(30f, water.bubbles.emissionRate);
		Assert.True(water.body.velocity.y < 0);
	}

	[Fact]
	public void DepthSoundIsFullAtMinYAndSilentAtMaxY()
	{
		// Kinematic, so each height set below stays in place during the wait.
		water.body.isKinematic = true;
		// Volume should fall linearly between -20 and -1. At -10.5 it is (-1 + 10.5) / 19 = 0.5.
		float[] heights = { -25, -20, -10.5f, -1, 5 }, volumes = { 1, 1, 0.5f, 0, 0 };
		for (int i = 0; i < heights.Length; i++)
		{
			water.body.transform.position = new Vector3(0, heights[i], 0);
			host.Do("wait 0.02");
			Assert.Equal(volumes[i], water.depth.GetComponent<AudioSource>().volume, 4);
		}
	}

	[Fact]
	public void TheCameraZoomsInWhileHeldAndOutAfter()
	{
		host.Do("down 320 568", "hold 2");
		float near = water.mainCamera.transform.localPosition.z;
		Assert.InRange(near, -17f, -14f);
		host.Do("up", "wait 2");
		// A smaller z after release means the camera has pulled back out.
		Assert.True(water.mainCamera.transform.localPosition.z < near);
	}
}
