/*
 * Scores a single-finger stroke exercise every frame and shows the result as the camera background
 * colour. Update reads the touch state, measures stroke length, the pause between strokes and the
 * pace, and sets the three good flags. Pace is judged against a point sliding down the screen or
 * against a smoothed per-frame speed. allGood then eases goodness between 0 and 1, which blends
 * badColor into goodColor. The same frame moves the optional helper marker to trackY and writes a
 * localized fast/slow hint. Start must run before Update so the camera reference exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchTester : MonoBehaviour
{
	/// <summary>
	/// When true, pace is judged by distance from the sliding trackY point; when false, by averaged
	/// speed, and the helper marker is parked out of range.
	/// </summary>
	public bool trackPoint = true;
	public float damping = 1f;
	/// <summary>
	/// A fraction of Screen.height; both the trackY slide and the expected per-frame distance
	/// multiply it by Screen.height and Time.deltaTime.
	/// </summary>
	public float targetPace = 0.5f; // 50% per second
	public float minMoveTime = 1f;
	public float minPauseTime = 0.25f;
	public float maxPauseTime = 1f;
	public float fadeTime = 2f;
	/// <summary>
	/// Pixels moved by the finger this frame; avgPace is the mean over paceHistory.
	/// </summary>
	public float pace;
	public float avgPace;
	public float moveTime;
	public float pauseTime;
	public float startMoveTime;
	public float lastMoveTime;
	public Color goodColor = new Color(0, 0, 0, 1);
	public Color badColor = new Color(1, 0, 0, 1);
	public bool rainbow = true;
	public float rainbowTime = 1f;
	public Color rainbowColor = new Color(1, 1, 1, 1);
	/// <summary>
	/// Combined by allGood; goodPause is also forced true once a stroke lasts longer than
	/// minMoveTime.
	/// </summary>
	public bool goodPace, goodMove, goodPause;
	public float goodness;
	/// <summary>
	/// Positive selects the id_fast hint and negative the id_slow hint; it is 0 in trackPoint mode,
	/// so no fast/slow hint is written there.
	/// </summary>
	public float paceFactor;
	public float trackY;
	public float touchY;
	public Text helpText;
	public RectTransform helper;

	// floats for smoothing
	private FloatHistory paceHistory = new FloatHistory(20);

	/// <summary>
	/// new hides the inherited Component.camera member.
	/// </summary>
	new private Camera camera;

	void Start () 
	{
		camera = GetComponent<Camera>();
	}

	public bool allGood
	{
		get
		{
			return goodPace && goodPause && goodMove;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.touchCount == 0)
		{
			// With no finger down, the pause grows from the end of the last stroke and stops
			// counting as good once it exceeds maxPauseTime.
			pauseTime = Time.time - lastMoveTime;
			goodPause = pauseTime <= maxPauseTime;
		}
		else if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			pace = touch.deltaPosition.magnitude;

			paceHistory.Add(pace);
			avgPace = paceHistory.average;
	
			switch(touch.phase)
			{
				case TouchPhase.Began:
				{
					startMoveTime = Time.time;
					goodMove = true;
					// The pause measured while no finger was down must lie in [minPauseTime,
					// maxPauseTime]; with defaults 0.25 and 1, a 0.5 s pause passes and a 0.1 s
					// pause fails.
					goodPause = pauseTime >= minPauseTime && pauseTime <= maxPauseTime;
					trackY = touch.position.y;
					break;
				}
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
				{
					lastMoveTime = Time.time;
					// moveTime still holds the value from the previous frame, so a stroke shorter
					// than minMoveTime fails.
					goodMove = moveTime >= minMoveTime;
					break;
				}
				default:
				{
					touchY = touch.position.y;
					// Example: targetPace 0.5, Screen.height 1000, 60 fps moves the point about
					// 8.3 px per frame, 500 px per second.
					trackY -= targetPace * Screen.height * Time.deltaTime;

					if (trackPoint)
					{
						paceFactor = 0;
						// Good while the finger is within 10% of the screen height of the point,
						// e.g. 100 px on a 1000 px screen.
						goodPace = Mathf.Abs(touchY - trackY) < 0.1f * Screen.height;
					}
					else
					{

						// The allowed band is 0.4x to 2.5x the expected per-frame distance, about
						// 3.3 to 20.8 px in the 8.3 px example.
						float average = targetPace * Screen.height * Time.deltaTime;
						float allowMin = average * 0.4f;
						float allowMax = average * 2.5f;

						paceFactor = avgPace - average;
						goodPace = paceHistory.max < allowMax && paceHistory.average > allowMin;
					}
					break;
				}
			}

			moveTime = Time.time - startMoveTime;
			// A stroke longer than minMoveTime counts as a good pause whatever the pause before it
			// was.
			if (moveTime > minMoveTime)
			{
				goodPause = true;
			}
		}

		rainbowTime -= Time.deltaTime;
		// Every 2 seconds a new random light colour (each channel 0.5 to 1) becomes the target
		// that goodColor drifts toward.
		if (rainbowTime < 0)
		{
			rainbowTime = 2f;
			rainbowColor = new Color(Random.Range(0.5f, 1f), Random.Range(0.5f, 1f), Random.Range(0.5f, 1f), 1.0f);
		}
		if (rainbow)
		{
			goodColor = Color.Lerp(goodColor, rainbowColor, Time.deltaTime);
		}
		
		// The step is capped at deltaTime/fadeTime, so a full 0 to 1 swing takes fadeTime seconds.
		goodness = Mathf.MoveTowards(goodness, allGood ? 1 : 0, Time.deltaTime / fadeTime);
		camera.backgroundColor = Color.Lerp(badColor, goodColor, goodness);

		if (helper)
		{
			if (!trackPoint)
			{
				trackY = Screen.height * 2;
			}
			Vector3 pos = helper.localPosition;
			// Maps trackY from pixels to local y: half the screen height gives 0 and the full
			// height gives 568.
			pos.y = (trackY/Screen.height-0.5f) * 1136;
			helper.localPosition = pos;
		}

		// Hints only change while goodness is above 0; a good pace clears the text.
		if (helpText && goodness > 0)
		{
			if (goodPace)
			{
				helpText.text = string.Empty;
			}
			else if (paceFactor > 0f)
			{
				helpText.text = LocalizationManager.Instance.GetString("id_fast");	
			}
			else if (paceFactor < 0f)
			{
				helpText.text = LocalizationManager.Instance.GetString("id_slow");	
			}
		}
		UpdateVibration(false);
	}

	private void UpdateVibration(bool v)
	{
		if (Input.GetMouseButtonDown(0))
		{
		}
	}
}
