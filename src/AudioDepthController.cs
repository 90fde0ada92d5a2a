/*
 * Fades the attached AudioSource by the followed transform's height, from full volume at or below
 * minY to silent at or above maxY, linearly between.
 */
using UnityEngine;

public class AudioDepthController : MonoBehaviour {

	public Transform follow;

	AudioSource audioSource;

	public float minY = -20f;
	public float maxY = -1f;


	void Start () {
		audioSource = GetComponent<AudioSource>();	
	}
	
	// Update is called once per frame
	void Update () {
		float t = follow.position.y;
		audioSource.volume = 1f - Mathf.Clamp01( ( t - minY ) / ( maxY - minY) );
	}
}
