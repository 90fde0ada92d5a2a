/*
 * Averages per-frame frame rates over an interval of unscaled time and shows the result as colored
 * text. Each Update adds 1/unscaledDeltaTime; once the interval runs out, the mean is formatted,
 * colored red below 10, yellow below 30 and green otherwise, and written into a UI Text or GUIText
 * on the same object. OnGUI draws its own label only when neither exists. The most recently
 * enabled counter becomes Instance.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour {
	public float updateInterval = 0.5f;
	float accum;
	int frames;
	float timeleft;
	float _fps = 30f;
	
	static FPSCounter _instance;
	public static FPSCounter Instance { get { return _instance; } }
	
	public float fps { get { return _fps; } }
	
	UnityEngine.UI.Text uiText;
	GUIText guiText;
	Color color;	
	string format;
	
	// Use this for initialization
	void OnEnable () {
		_instance = this;
		uiText = GetComponent<UnityEngine.UI.Text>();
		guiText = GetComponent<GUIText>();
		timeleft = updateInterval;
		useGUILayout = false;
	}

	// Update is called once per frame
	void Update() {	
		timeleft -= Time.unscaledDeltaTime;
		// Means of instantaneous rates, not frames over time: frames of 0.01 s and 0.03 s give
		// (100 + 33.3) / 2 = 66.7 rather than 2 / 0.04 = 50.
		accum += 1.0f / Time.unscaledDeltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if(timeleft <= 0.0) {
			// display two fractional digits (f2 format)
			_fps = accum/frames;
			format = System.String.Format("{0:F2} FPS", _fps);
			
			if(_fps < 10) color = Color.red;
	        else if(_fps < 30) color = Color.yellow;
	        else color = Color.green;
			
			if(guiText) {
				guiText.text = format;
				guiText.color = color;
			}
				
			if(uiText) {
				uiText.text = format;
				uiText.color = color;
			}
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
	
	void OnGUI () {
		// A Text or GUIText component already shows the value, so the fallback label is skipped.
		if(uiText != null || guiText != null) return;
		
		GUI.color = color;
		GUI.Label(new Rect(10, 10, 200, 20), format);
	}
}
