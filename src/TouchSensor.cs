using UnityEngine;

/// <summary>
/// Judges the finger's pace against the good window and keeps the session's time; the pointer
/// is read as the mouse, which a touch also drives.
/// </summary>
public class TouchSensor : MonoBehaviour {

	// Centre of the 640 x 1136 screen that the canvas is laid out for.
	public static Vector2 referenceScreenCenter = new Vector2(320, 568);

	// The good pace window, in screen heights per second.
	public float minSpeed = 0.035f;
	public float maxSpeed = 0.35f;
	public float touchLiftTimeout = 0.5f;

	public Vector3 curMouse;
	public float speed;
	public float currentTime;

	FloatHistory speedHistory = new FloatHistory(20);
	Vector3 lastMouse;
	float lastHeldTime = Mathf.NegativeInfinity;
	bool running;
	bool durationEnded;
	bool durationReported;
	Vector3 followPoint;
	bool following;

	static TouchSensor _instance;

	public static TouchSensor Instance {
		get {
			if (_instance == null) {
				_instance = (TouchSensor)FindObjectOfType(typeof(TouchSensor));
			}
			return _instance;
		}
	}

	void Awake() {
		_instance = this;
	}

	void Update() {
		curMouse = Input.mousePosition * 1136f / Screen.height;

		if (Input.GetMouseButton(0)) {
			if (Input.GetMouseButtonDown(0)) {
				speedHistory.Clear();
			} else {
				speedHistory.Add((Input.mousePosition - lastMouse).magnitude / Time.deltaTime / Screen.height);
			}
			speed = speedHistory.average;
			lastHeldTime = Time.time;
		}
		lastMouse = Input.mousePosition;

		if (isTouching) {
			// A session starts with the first touch and counts only the time touched.
			if (!running) {
				running = true;
				currentTime = 0;
			} else {
				currentTime += Time.deltaTime;
			}
		}
	}

	public bool isTouching { get { return Input.GetMouseButton(0) || Time.time - lastHeldTime < touchLiftTimeout; } }

	public bool isTooFast { get { return speed > maxSpeed; } }

	public bool isGood {
		get {
			if (!isTouching || speed < minSpeed || speed > maxSpeed) return false;
			// While the guide dot is shown the finger must stay within a tenth of the screen height of it.
			return !following || Vector2.Distance(Input.mousePosition, followPoint) < 0.1f * Screen.height;
		}
	}

	public bool isRunning { get { return running; } }

	public bool HasPassedDuration(float seconds, bool once) {
		if (!running || currentTime < seconds) return false;
		durationEnded = true;
		if (once) {
			if (durationReported) return false;
			durationReported = true;
		}
		return true;
	}

	public bool HasDurationEnded() {
		return durationEnded;
	}

	public void ReturnToMenu() {
		running = false;
		currentTime = 0;
		durationEnded = false;
		durationReported = false;
	}

	public string DifficultyName(float f) {
		string key = f < 1f / 3f ? "id_easy" : f < 2f / 3f ? "id_medium" : "id_hard";
		return LocalizationManager.Instance.GetString(key);
	}

	/// <summary>
	/// Harder is narrower and slower: 0 gives 0.02..0.5, 1 gives 0.05..0.2 screen heights per second.
	/// </summary>
	public void ApplyDifficulty(float f) {
		maxSpeed = Mathf.Lerp(0.5f, 0.2f, f);
		minSpeed = Mathf.Lerp(0.02f, 0.05f, f);
	}

	public void Follow(Vector3 point, bool follow) {
		followPoint = point;
		following = follow;
	}
}
