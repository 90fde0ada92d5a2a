// The start: does the engine's part for the game's scripts. It builds the menu scene (or, with
// --scene water, the water scene), feeds the finger's input from a file, runs 60 frames a second
// of game time and prints what the components computed once a second.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Replays a script of input lines against one scene with a single simulated finger, advancing the
/// engine one frame per step and printing a status line for its scene after every 60th frame.
/// </summary>
public class Host
{
	const float FrameTime = 1f / 60f;
	public MenuScene menu;
	public WaterScene water;
	/// <summary>
	/// began and ended last one frame and are cleared after each step; down stays set from a down
	/// command through the frame that reports the lift.
	/// </summary>
	bool down, began, ended;
	Vector2 finger, delta;
	int frame;

	/// <summary>
	/// For the two scenes Main builds, the as casts leave one of menu and water set; Frame prints
	/// the menu line when menu is set and the water line otherwise.
	/// </summary>
	public Host(Scene scene)
	{
		menu = scene as MenuScene;
		water = scene as WaterScene;
	}

	public static int Main(string[] args)
	{
		string scene = "menu", input = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--scene") scene = args[++i];
			else if (args[i] == "--language")
			{
				SystemLanguage language;
				// Parsing ignores case, and a name that isn't a SystemLanguage member gives
				// Unknown instead of failing.
				Application.systemLanguage = Enum.TryParse(args[++i], true, out language) ? language : SystemLanguage.Unknown;
			}
			else input = args[i];
		}
		if (input == null)
		{
			Console.Error.WriteLine("usage: Example [--scene menu|water] [--language NAME] INPUT_FILE");
			return 2;
		}
		UnityEngine.Random.InitState(1);
		Host host = new Host(scene == "water" ? (Scene)new WaterScene() : new MenuScene());
		foreach (string line in File.ReadAllLines(input))
			if (!host.Do(line)) break;
		return 0;
	}

	/// <summary>Carries out input lines; false once the game has asked to quit.</summary>
	public bool Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			// Text after '#' is dropped and the rest is split on whitespace, so blank and
			// comment-only lines give no words and run no frame.
			string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length > 0 && !Run(w)) return false;
		}
		return true;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	/// <summary>
	/// Seconds become a whole number of frames at 60 a second: "0.5" gives 30.
	/// </summary>
	static int Frames(string seconds) { return Mathf.RoundToInt(F(seconds) / FrameTime); }

	bool Run(string[] w)
	{
		switch (w[0])
		{
			case "down":
				finger = new Vector2(F(w[1]), F(w[2]));
				down = began = true;
				return Frame();
			case "up":
				ended = true;
				return Frame();
			case "move":
				return Move(new Vector2(F(w[1]), F(w[2])), Frames(w[3]), null);
			case "scroll":
				ScrollRect scroll = menu.flow.scrollRect;
				// span is how far the content can travel beyond one 1136-pixel screen; with the
				// menu's 2272-high content it is 1136, so a 568-pixel drag shifts the normalized
				// position by 0.5.
				float span = scroll.content.sizeDelta.y - 1136;
				// Presses at the finger's current position before dragging, and the trailing up
				// lifts it, so scroll is a whole gesture.
				down = began = true;
				if (!Frame()) return false;
				return Move(finger + new Vector2(0, F(w[1])), Frames(w[2]), d => scroll.verticalNormalizedPosition = Mathf.Clamp01(scroll.verticalNormalizedPosition - d / span))
					&& Run(new string[] { "up" });
			case "hold":
			case "wait":
				for (int n = Frames(w[1]); n > 0; n--) if (!Frame()) return false;
				return true;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				return Frame();
			case "slider":
				if (frame == 0 && !Frame()) return false; // a slider moves once the scene has started
				UISliderHelper helper = menu.sliders[(int)Enum.Parse(typeof(SliderMode), w[1])];
				Slider slider = helper.GetComponent<Slider>();
				slider.value = F(w[2]);
				helper.SetValue(slider.value);
				return true;
			// These call the menu handlers directly and run no frame; anything they trigger shows
			// on later frames.
			case "difficulty": menu.flow.OnDifficultyChange(F(w[1])); return true;
			case "duration": menu.flow.OnDurationChange(F(w[1])); return true;
			case "instructions": menu.flow.OnInstructionsChange(w[1] == "on"); return true;
			case "stats": menu.flow.OnShowStats(); return true;
			case "menu": menu.flow.OnShowMenu(); return true;
		}
		throw new FormatException("unknown command: " + string.Join(" ", w));
	}

	/// <summary>Moves the finger in a straight line, one step a frame.</summary>
	bool Move(Vector2 to, int frames, Action<float> onStep)
	{
		// Each step interpolates from the starting point rather than from the previous step, so
		// rounding doesn't pile up: with 3 frames the finger is at 1/3, 2/3 and then all of the
		// way.
		Vector2 from = finger;
		for (int n = 1; n <= frames; n++)
		{
			Vector2 next = from + (to - from) * ((float)n / frames);
			delta = next - finger;
			finger = next;
			if (onStep != null) onStep(delta.y);
			if (!Frame()) return false;
		}
		return true;
	}

	bool Frame()
	{
		if (down)
		{
			Touch t = new Touch();
			t.position = finger;
			t.deltaPosition = began ? new Vector2(0, 0) : delta;
			// The first frame after a press reports Began with zero delta; later frames report
			// Ended, Moved or Stationary, in that priority.
			t.phase = began ? TouchPhase.Began : ended ? TouchPhase.Ended : delta.magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
			Input.SetTouches(t);
		}
		else
		{
			Input.SetTouches();
		}
		Engine.Step(FrameTime);
		// down is cleared only after the step, so the lifting frame still carries the touch with
		// phase Ended.
		if (ended) down = false;
		began = ended = false;
		delta = new Vector2(0, 0);
		if (++frame % 60 == 0) Console.WriteLine(menu != null ? MenuLine() : WaterLine());
		// A quit request makes every caller return false, which stops Main reading input.
		return !Application.quitRequested;
	}

	static string B(bool b) { return b ? "yes" : "no"; }
	static string Q(string s) { return "\"" + (s ?? string.Empty).Replace("\n", " ") + "\""; }

	string MenuLine()
	{
		TouchSensor s = menu.sensor;
		return string.Format(CultureInfo.InvariantCulture,
			"t={0:F0}s touching={1} good={2} fast={3} running={4} session={5:F1}s size={6:F2} feedback={7} alpha={8:F2} instruction={9} difficulty={10} duration={11} camera={12} blob={13:F1} sound={14:F2} bell={15}",
			Time.time, B(s.isTouching), B(s.isGood), B(s.isTooFast), B(s.isRunning), s.currentTime, menu.particles.size,
			Q(menu.feedback.text), menu.feedback.color.a, Q(menu.instructionText.text), Q(menu.flow.difficultyText.text),
			Q(menu.flow.durationText.text), menu.mainCamera.transform.localPosition, menu.blob.blobScale,
			menu.touchSound.GetComponent<AudioSource>().volume, menu.flow.bellSource.plays);
	}

	string WaterLine()
	{
		Buoyancy b = water.buoyancy;
		return string.Format(CultureInfo.InvariantCulture,
			"t={0:F0}s goodness={1:F2} background={2} help={3} height={4:F2} speed={5:F2} ropes={6} stress={7:F2} snaps={8} vibrations={9} bubbles={10:F1} music={11:F2} bubbleSound={12:F2} depthSound={13:F2} zoom={14:F2}",
			Time.time, water.tester.goodness, water.mainCamera.backgroundColor, Q(water.tester.helpText.text),
			b.transform.position.y, water.body.velocity.magnitude, Resources.FindObjectsOfTypeAll<LineRenderer>().Length,
			b.ropeStressAudio.volume, b.ropeSnapAudio.oneShots, Handheld.vibrations,
			water.bubbles.enableEmission ? water.bubbles.emissionRate : 0, water.music.audio.volume,
			water.bubbleSound.volume, water.depth.GetComponent<AudioSource>().volume, water.mainCamera.transform.localPosition.z);
	}
}
