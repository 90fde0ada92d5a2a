/*
 * Drives the menu scene through a Host that takes text commands such as down, move, hold, up,
 * wait, scroll and key. The tests check the touch sensor's pace judgement and session timing, the
 * guide dot and blob, and saved settings. They also check the bell and feedback texts, Escape
 * handling, scrolling to the stats, instructions, touch sound, blob rendering and slider helpers.
 * The base constructor runs first, so the engine is cleared before each new scene is built.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
	Host host;
	MenuScene menu { get { return host.menu; } }
	TouchSensor sensor { get { return host.menu.sensor; } }

	public MenuTests()
	{
		host = new Host(new MenuScene());
	}

	[Fact]
	public void TouchSensorJudgesThePaceAndKeepsTheSession()
	{
		Assert.False(sensor.isRunning);
		// Moving 300 pixels in 2 s counts as a good pace, 500 pixels in 0.5 s counts as too fast,
		// and a still hold counts as neither.
		host.Do("down 100 900", "move 100 600 2");
		Assert.True(sensor.isRunning);
		Assert.True(sensor.isGood);
		host.Do("move 100 100 0.5");
		Assert.True(sensor.isTooFast);
		Assert.False(sensor.isGood);
		host.Do("hold 1");
		Assert.False(sensor.isGood || sensor.isTooFast);
		// The finger still counts as touching 0.4 s after lifting but not at 0.6 s, so the lift
		// timeout lies between the two.
		host.Do("up", "wait 0.4");
		Assert.True(sensor.isTouching);
		host.Do("wait 0.2");
		Assert.False(sensor.isTouching);

		Assert.False(sensor.HasDurationEnded());
		// About 4.1 s of commands have passed by now. With true, the check reports once and then
		// returns false; with false, it reports again.
		Assert.True(sensor.HasPassedDuration(3.5f, true));
		Assert.False(sensor.HasPassedDuration(3.5f, true));
		Assert.True(sensor.HasPassedDuration(3.5f, false));
		Assert.True(sensor.HasDurationEnded());
		sensor.ReturnToMenu();
		Assert.False(sensor.isRunning || sensor.HasDurationEnded());
		Assert.Equal(0f, sensor.currentTime);
	}

	[Fact]
	public void WhileTheGuideDotShowsTheFingerMustStayNearIt()
	{
		// A shrink speed of 0 keeps the particle size at the 5 set below; at that size the finger
		// at 100, 600 is judged off the dot and at 440, 570 on it.
		menu.particles.shrinkSpeed = 0;
		host.Do("down 100 300", "move 100 500 1");
		Assert.True(sensor.isGood);
		menu.particles.size = 5;
		host.Do("move 100 600 0.5");
		Assert.False(sensor.isGood);
		host.Do("move 440 570 2");
		Assert.True(sensor.isGood);
	}

	[Fact]
	public void TheBlobGrowsWhileThePaceIsGoodAndShrinksAfter()
	{
		host.Do("down 100 900", "move 100 600 2");
		Assert.InRange(menu.particles.size, 1.5f, 2f);
		host.Do("hold 0.5");
		float size = menu.particles.size;
		host.Do("up", "wait 2");
		Assert.InRange(size, 1.5f, 2.5f);
		Assert.Equal(0f, menu.particles.size);
	}

	[Fact]
	public void SettingsAreSavedOnlyOnAChangeAndLoadedOnTheNextEnable()
	{
		UIFlow flow = menu.flow;
		host.Do("wait 0.1");
		Assert.False(PlayerPrefs.HasKey("difficulty") || PlayerPrefs.HasKey("duration") || PlayerPrefs.HasKey("instructions"));
		// Setting the same values again after DeleteAll writes no keys; the next line changes each
		// setting and then sets it back, which writes them again.
		host.Do("difficulty 0.9", "duration 5", "instructions off");
		Assert.Equal("Hard", flow.difficultyText.text);
		Assert.Equal("05 minutes", flow.durationText.text);
		Assert.Equal(0.23f, sensor.maxSpeed, 4);
		PlayerPrefs.DeleteAll();
		host.Do("difficulty 0.9", "duration 5", "instructions off");
		Assert.False(PlayerPrefs.HasKey("duration"));
		host.Do("difficulty 0.2", "duration 12", "instructions on", "difficulty 0.9", "duration 5", "instructions off");

		// Enabling the flow again reads the saved 0.9, 5 and off back over the fields set while it
		// was inactive.
		flow.gameObject.SetActive(false);
		flow.difficulty = 0.5f;
		flow.duration = 10;
		flow.enableInstructions = true;
		flow.gameObject.SetActive(true);
		Assert.Equal(0.9f, flow.difficultySlider.value);
		Assert.Equal(5f, flow.durationSlider.value);
		Assert.False(flow.showInstructions.isOn);

		// A duration of 31 shows as unlimited and turns the duration off.
		host.Do("duration 31");
		Assert.Equal("∞ minutes", flow.durationText2.text);
		Assert.False(flow.useDuration);
	}

	[Fact]
	public void TheBellRingsOnceWhenTheDurationPassesAndTheEndMessageShows()
	{
		// In a one-minute session, 59 s of holding leaves the bell silent and 62 s rings it once.
		host.Do("duration 1", "down 100 900", "hold 59");
		Assert.Equal(0, menu.flow.bellSource.plays);
		host.Do("hold 3");
		Assert.Equal(1, menu.flow.bellSource.plays);
		Assert.Equal("Your pause is over", menu.instructionText.text);
	}

	[Fact]
	public void FeedbackShowsTheLengthFirstThenTheHintWhileThePaceIsBad()
	{
		Text feedback = menu.feedback;
		host.Do("down 100 900", "hold 3");
		Assert.Equal("This pause is 10 minutes long", feedback.text);
		Assert.True(feedback.color.a > 0.5f);
		host.Do("hold 8");
		Assert.Equal("Too slow", feedback.text);
		host.Do("move 100 100 1");
		Assert.Equal("Too fast", feedback.text);
	}

	[Fact]
	public void EscapeShowsTheMenuThenEndsTheSessionThenQuits()
	{
		host.Do("down 100 900", "up", "wait 1", "stats", "wait 1");
		Assert.True(menu.flow.showingStats);
		Assert.True(menu.stats.show);
		host.Do("key Escape", "wait 1");
		Assert.False(menu.flow.showingStats);
		Assert.True(sensor.isRunning);
		host.Do("key Escape");
		Assert.False(sensor.isRunning);
		Assert.False(Application.quitRequested);
		// The third Escape asks to quit, and Do then returns false.
		Assert.False(host.Do("key Escape"));
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void ALongScrollDownOpensTheZoomedStatsAndAScrollBackShowsTheMenu()
	{
		Transform camera = menu.mainCamera.transform;
		// A 50-pixel scroll does not open the stats, but 400 pixels does, moving the camera to z
		// -7 and setting the blob scale to 2; scrolling back 700 pixels returns it to z -20.
		host.Do("wait 1", "scroll 50 0.5", "wait 2");
		Assert.False(menu.flow.showingStats);
		host.Do("scroll 400 1", "wait 2");
		Assert.True(menu.flow.showingStats);
		Assert.Equal(-7f, camera.localPosition.z, 2);
		Assert.Equal(2f, menu.blob.blobScale, 2);
		host.Do("scroll -700 1", "wait 2");
		Assert.False(menu.flow.showingStats);
		Assert.Equal(-20f, camera.localPosition.z, 2);
	}

	[Fact]
	public void InstructionsShowInTheirSizeRangeOnceAndResetAtTheMenu()
	{
		Instruction[] steps = menu.instructions.instructions;
		host.Do("down 100 900", "move 100 600 2");
		Assert.Equal("Move your finger slowly", menu.instructionText.text);
		menu.particles.size = 9;
		host.Do("move 100 300 2");
		Assert.Equal("Keep going, nice and slow", menu.instructionText.text);
		Assert.True(steps[0].hasBeenShown && steps[1].hasBeenShown);
		// After release and 8 s, the blob has shrunk to 0 and every shown flag is reset.
		host.Do("up", "wait 8");
		Assert.Equal(0f, menu.particles.size);
		Assert.False(steps[0].hasBeenShown || steps[1].hasBeenShown || steps[2].hasBeenShown);
	}

	[Fact]
	public void TheTouchSoundFadesWithTheGoodPaceAndStaysOffOverTheStats()
	{
		AudioSource sound = menu.touchSound.GetComponent<AudioSource>();
		host.Do("down 100 900", "move 100 600 1.5");
		Assert.InRange(sound.volume, 0.5f, 1f);
		host.Do("hold 1.5");
		Assert.Equal(0f, sound.volume);
		host.Do("up", "wait 1", "stats", "down 100 900", "move 100 600 2");
		Assert.True(sensor.isGood);
		Assert.Equal(0f, sound.volume);
	}

	[Fact]
	public void TheBlobRendersAQuarterScreenAndItsGradientDriftsOnlyWhileNotTouching()
	{
		BlobRenderer blob = menu.blob;
		host.Do("wait 0.5");
		RenderTexture texture = blob.GetComponent<Camera>().targetTexture;
		// 160 × 284 is the stub's 640 × 1136 screen divided by 4.
		Assert.Equal(160, texture.width);
		Assert.Equal(284, texture.height);
		Assert.Same(texture, blob.targetImage.texture);
		Material m = blob.targetImage.material;
		Assert.Equal(new Vector4(-20, -4, 0, 0), m.GetVector("_Threshold"));
		Assert.NotEqual(m.GetColor("_Color"), m.GetColor("_Bottom"));

		Color before = blob.gradientColor;
		host.Do("wait 1");
		Assert.NotEqual(before, blob.gradientColor);
		host.Do("down 100 900");
		before = blob.gradientColor;
		host.Do("hold 1");
		Assert.Equal(before, blob.gradientColor);
		// The tint is the gradient colour at 30% with full alpha.
		Color tint = before * 0.3f;
		tint.a = 1;
		Assert.Equal(tint, menu.tint.GetComponent<Text>().color);
	}

	[Fact]
	public void SliderHelpersStartAtTheSensorsValuesAndSetThem()
	{
		host.Do("wait 0.1");
		float[] start = { sensor.minSpeed, sensor.maxSpeed, sensor.touchLiftTimeout };
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(start[i], menu.sliders[i].GetComponent<Slider>().value);
			menu.sliders[i].SetValue(0.25f);
			Assert.Equal("0.25", menu.sliders[i].transform.FindChild("Value").GetComponent<Text>().text);
		}
		// Setting each slider to 0.25 sets one sensor field, so the three fields add up to 0.75.
		Assert.Equal(0.75f, sensor.minSpeed + sensor.maxSpeed + sensor.touchLiftTimeout);
	}
}
