// The engine's part of a scene load: each object is made inactive, given its components and
// wired as the scene file would, then all are activated in order.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds a scene the way a scene load would: Make creates each object inactive and records it,
/// subclass constructors wire the references, and a final Activate wakes everything, so no Awake or
/// OnEnable runs before all references are set.
/// </summary>
public class Scene
{
	List<GameObject> pending = new List<GameObject>();

	protected GameObject Make(string name, Transform parent, params Type[] components)
	{
		// Children of a RectTransform get one of their own, which Rect later casts to; that cast
		// throws for an object under a plain Transform.
		GameObject g = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		// Inactive before any component is added, so AddComponent only creates components and
		// leaves Awake and OnEnable to Activate.
		g.SetActive(false);
		// A null parent leaves the object at the root; false keeps the local position unchanged.
		if (parent) g.transform.SetParent(parent, false);
		foreach (Type t in components) g.AddComponent(t);
		pending.Add(g);
		return g;
	}

	protected T Make<T>(string name, Transform parent, params Type[] more) where T : Component
	{
		// The extra components come first and T is added last, then returned.
		return Make(name, parent, more).AddComponent<T>();
	}

	protected RectTransform Rect(Component c, float x, float y, float width, float height)
	{
		RectTransform r = (RectTransform)c.transform;
		r.localPosition = new Vector3(x, y, 0);
		r.sizeDelta = new Vector2(width, height);
		return r;
	}

	protected AudioSource Sound(string name, Transform parent, float length)
	{
		AudioSource s = Make<AudioSource>(name, parent);
		s.clip = new AudioClip { length = length };
		return s;
	}

	protected void Activate()
	{
		// Objects wake in creation order; since a parent is always made before its children, it is
		// active by the time a child's SetActive makes that child active in the hierarchy.
		foreach (GameObject g in pending) g.SetActive(true);
		// Clearing lets a later Activate wake only objects made since.
		pending.Clear();
	}
}

/// <summary>The menu scene: the blob, the pace sensor, the menu canvas and its instructions.</summary>
public class MenuScene : Scene
{
	public Camera mainCamera;
	public BlobRenderer blob;
	public TouchSensor sensor;
	public ParticleEmission particles;
	public PauseStats stats;
	public LocalizationManager localization;
	public UIFlow flow;
	public Text feedback;
	public UIIntstructions instructions;
	public Text instructionText;
	public AudioFade touchSound;
	public GradientTint tint;
	public FPSCounter fps;
	public UILocalizer label;
	public FitWidth row;
	public HideIfNegativeSize hidden;
	public UISliderHelper[] sliders = new UISliderHelper[3];

	public MenuScene()
	{
		mainCamera = Make<Camera>("Main Camera", null);
		mainCamera.gameObject.tag = "MainCamera";
		mainCamera.transform.localPosition = new Vector3(0, 0, -20);

		// The canvas is made directly rather than through Make, so it is active from the start and
		// never waits on Activate.
		RectTransform canvas = (RectTransform)new GameObject("Canvas", typeof(RectTransform)).transform;
		// Centred on the screen and as large as it.
		Rect(canvas, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
		RawImage blobImage = Make<RawImage>("Blob Image", canvas);

		blob = Make<BlobRenderer>("Blob Camera", null, typeof(Camera));
		blob.shader = new Shader();
		blob.gradient = new Gradient();
		// The first and last keys share a colour, so the gradient meets itself at both ends.
		blob.gradient.colorKeys = new GradientColorKey[] {
			new GradientColorKey(new Color(0.1f, 0.2f, 0.5f), 0), new GradientColorKey(new Color(0.9f, 0.8f, 0.6f), 0.5f), new GradientColorKey(new Color(0.1f, 0.2f, 0.5f), 1) };
		blob.gradientSpeed = 0.02f;
		blob.gradientSpread = 0.3f;
		blob.edgeThreshold = 0.1f;
		blob.blobThreshold = 0.5f;
		blob.blobScale = 40;
		blob.targetImage = blobImage;

		sensor = Make<TouchSensor>("Touch Sensor", null);
		particles = Make<ParticleEmission>("Particles", null);
		stats = Make<PauseStats>("Pause Stats", null);
		localization = Make<LocalizationManager>("Localization", null);

		flow = Make<UIFlow>("Feedback", canvas, typeof(Text));
		feedback = flow.GetComponent<Text>();
		flow.introGroup = Make<CanvasGroup>("Intro", canvas);
		flow.scrollRect = Make<ScrollRect>("Menu Panel", canvas);
		// The content is 2272 high, so Host's scroll command has 2272 - 1136 = 1136 pixels of
		// travel.
		flow.scrollRect.content = Rect(Make("Content", flow.scrollRect.transform).transform, 0, 0, 640, 2272);
		flow.aboutButton = Rect(Make("About Button", flow.scrollRect.content).transform, 0, -800, 80, 80);
		flow.difficultySlider = Make<Slider>("Difficulty", canvas);
		flow.difficultyText = Make<Text>("Difficulty Text", canvas);
		flow.durationSlider = Make<Slider>("Duration", canvas);
		flow.durationSlider.minValue = 1;
		flow.durationSlider.maxValue = 31;
		flow.durationText = Make<Text>("Duration Text", canvas);
		flow.durationText2 = Make<Text>("Duration Text 2", canvas);
		flow.durationOnInfo = Make<Text>("Duration On", canvas);
		flow.durationOffInfo = Make<Text>("Duration Off", canvas);
		flow.showInstructions = Make<Toggle>("Instructions Toggle", canvas);
		flow.audioSource = Sound("Menu Sound", canvas, 20);
		flow.bellSource = Sound("Bell", canvas, 3);
		localization.onLoadComplete = new UnityEvent();
		// The listener is attached before Activate, so it is already in place when any component
		// wakes.
		localization.onLoadComplete.AddListener(flow.OnLocalizationLoaded);

		instructions = Make<UIIntstructions>("Instructions", canvas, typeof(Text));
		instructionText = instructions.GetComponent<Text>();
		instructions.dot = Make<Image>("Dot", canvas);
		instructions.circle = Make<Image>("Circle", canvas);
		instructions.attention = Make<Image>("Attention", canvas);
		instructions.motionRadius = 60;
		instructions.introText = Make<Text>("Intro Text", flow.introGroup.transform);
		// Intro Text is still inactive here, so this localizer also waits for Activate like the
		// components Make adds.
		instructions.introText.gameObject.AddComponent<UILocalizer>().key = "id_intro";
		// Three instruction steps over consecutive size ranges 0-3, 3-8 and 8-15; only the middle
		// one shows the circle and follows the touch.
		instructions.instructions = new Instruction[] {
			Step("id_inst_slow", 0, 3, false, false),
			Step("id_inst_follow", 3, 8, true, true),
			Step("id_inst_keep", 8, 15, false, false) };

		touchSound = Make<AudioFade>("Touch Sound", null, typeof(AudioSource));
		touchSound.GetComponent<AudioSource>().clip = new AudioClip { length = 60 };
		touchSound.randomPlayPosition = true;

		tint = Make<GradientTint>("Title", canvas, typeof(Text));
		fps = Make<FPSCounter>("FPS", canvas, typeof(Text));
		label = Make<UILocalizer>("Label", canvas, typeof(Text));
		label.key = "id_title";
		label.capitalizeText = true;
		label.alternateFont = new Font();
		row = Make<FitWidth>("Difficulty Row", canvas, typeof(LayoutElement));
		row.keyLookUp = new string[] { "id_easy", "id_medium", "id_hard" };
		Make<Text>("Row Text", row.transform).text = "id_medium";
		hidden = Make<HideIfNegativeSize>("Divider", canvas, typeof(Image));
		// The width is set negative (-10) for the HideIfNegativeSize component.
		Rect(hidden, 0, 0, -10, 2);

		for (int i = 0; i < sliders.Length; i++)
		{
			// Each slider object is named after its SliderMode, and slot i holds mode i.
			sliders[i] = Make<UISliderHelper>(((SliderMode)i).ToString(), canvas, typeof(Slider));
			sliders[i].sliderMode = (SliderMode)i;
			// TouchTimeout's slider goes to 2, the others to 1.
			sliders[i].maxValue = sliders[i].sliderMode == SliderMode.TouchTimeout ? 2 : 1;
			Make<Text>("Value", sliders[i].transform);
		}
		Activate();
	}

	static Instruction Step(string key, float minSize, float maxSize, bool circle, bool follow)
	{
		Instruction s = new Instruction();
		s.text = key;
		s.minSize = minSize;
		s.maxSize = maxSize;
		s.showCircle = circle;
		s.followTouch = follow;
		return s;
	}
}

/// <summary>The water scene: a body below the surface, pulled by a rope under each finger.</summary>
public class WaterScene : Scene
{
	public Camera mainCamera;
	public TouchTester tester;
	public TouchZoom zoom;
	public AudioController music;
	public Rigidbody body;
	public Buoyancy buoyancy;
	public ParticleSystem bubbles;
	public AudioSource bubbleSound;
	public AudioDepthController depth;

	public WaterScene()
	{
		// The water scene's localization object is made first and kept in no field.
		Make<LocalizationManager>("Localization", null);
		mainCamera = Make<Camera>("Main Camera", null);
		mainCamera.gameObject.tag = "MainCamera";
		mainCamera.transform.localPosition = new Vector3(0, 0, -20);
		// These are added to the camera while it is still inactive, so they too wake at Activate.
		tester = mainCamera.gameObject.AddComponent<TouchTester>();
		zoom = mainCamera.gameObject.AddComponent<TouchZoom>();
		RectTransform canvas = (RectTransform)new GameObject("Canvas", typeof(RectTransform)).transform;
		tester.helpText = Make<Text>("Help", canvas);
		tester.helper = Rect(Make("Helper", canvas).transform, 0, 0, 40, 40);

		music = Make<AudioController>("Music", null, typeof(AudioSource));
		music.touchTester = tester;
		music.audio = music.GetComponent<AudioSource>();

		// The extra Rigidbody, Collider and AudioSource come before Buoyancy, and the body starts
		// 5 units below the origin.
		buoyancy = Make<Buoyancy>("Body", null, typeof(Rigidbody), typeof(Collider), typeof(AudioSource));
		buoyancy.transform.localPosition = new Vector3(0, -5, 0);
		body = buoyancy.GetComponent<Rigidbody>();
		bubbleSound = buoyancy.GetComponent<AudioSource>();
		// This and the rope-stress sound start at volume 0.
		bubbleSound.volume = 0;
		buoyancy.ropeStressAudio = Sound("Rope Stress", buoyancy.transform, 5);
		buoyancy.ropeStressAudio.volume = 0;
		buoyancy.ropeSnapAudio = Sound("Rope Snap", buoyancy.transform, 1);
		// Bubbles are a child of the body, so they move with it.
		bubbles = Make<ParticleSystem>("Bubbles", buoyancy.transform);

		depth = Make<AudioDepthController>("Depth Sound", null, typeof(AudioSource));
		depth.follow = buoyancy.transform;
		Activate();
	}
}
