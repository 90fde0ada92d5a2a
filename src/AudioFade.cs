/*
 * Fades an AudioSource between minVolume and maxVolume while the touch sensor reports a good touch
 * and the pause screen is hidden, starting playback when triggered. An optional screen rectangle
 * with a soft edge scales the target down as the pointer leaves it.
 */
using UnityEngine;

public class AudioFade : MonoBehaviour {

	AudioSource audioSource;

	public float maxVolume = 1f;
	float fade;
	public float fadeSpeed = 1f;
	public float minVolume = 0f;

	public bool locationBased = false;
	public Rect locationRect = new Rect(0f, 0f, 1f, 1f);
	public float locationFeather = 0.2f;
	public bool randomPlayPosition;
	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = minVolume;
		fade = 0f;
	}

	// Update is called once per frame
	void Update () {

		float triggeredFade = 0f;


		if (TouchSensor.Instance.isTouching && TouchSensor.Instance.isGood && !PauseStats.Instance.show) {

			triggeredFade = 1f;

			if (!audioSource.isPlaying) {
				if (randomPlayPosition){
					fade = 0f;
					audioSource.volume = 0f;
					audioSource.Play();
					audioSource.time = Random.value * audioSource.clip.length;
					Debug.Log("Playing at time " + audioSource.time);
				}else{
					
					audioSource.Play ();
				}
			}
		}


		if (locationBased) {
			Vector2 pos = Input.mousePosition;
			pos.x = Mathf.Clamp01 (pos.x / Screen.width);
			pos.y = Mathf.Clamp01 (pos.y / Screen.height);

			Vector2 rectPoint = pos;
			rectPoint.x = Mathf.Clamp (rectPoint.x, locationRect.min.x, locationRect.max.x);
			rectPoint.y = Mathf.Clamp (rectPoint.y, locationRect.min.y, locationRect.max.y);

			// Example: a pointer 0.1 outside the rect with feather 0.2 gives dist 0.5, halving the
			// target.
			float dist = 1 - Mathf.Clamp01 (Vector2.Distance (pos, rectPoint) / locationFeather);
			triggeredFade *= dist;
		}
		// fadeSpeed is the seconds for a full 0-to-1 fade, counted in unscaled time.
		fade = Mathf.MoveTowards (fade, triggeredFade, Time.unscaledDeltaTime / fadeSpeed);
		audioSource.volume = Mathf.Lerp (minVolume, maxVolume, fade);
	}
}
