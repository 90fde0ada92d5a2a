/*
 * Each frame sets the audio volume from touchTester.goodness and, when adjustPitch is on, offsets
 * pitch from 1 by paceFactor times pitchFactor.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

	public TouchTester touchTester;

	public AudioSource audio;

	public bool adjustPitch = false;
	public float pitchFactor = 1f;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		audio.volume = touchTester.goodness;

		if (adjustPitch){
			audio.pitch = 1f + touchTester.paceFactor * pitchFactor;
		}
	
	}
}
