/*
 * Each frame eases the object's local z toward near while the primary button or touch is held, and
 * toward far otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchZoom : MonoBehaviour {

	public float near = -2;
	public float far = -20;
	public float smoothIn = 10;
	public float smoothOut = 5;

	void Start () {
	}

	void Update()
	{
		float smooth = smoothOut;
		Vector3 pos = transform.localPosition;
		pos.z = far;
		if (Input.GetMouseButton(0))
		{
			smooth = smoothIn;
			pos.z = near;
		}
		transform.localPosition = Vector3.Lerp(transform.localPosition, pos, Time.deltaTime / smooth);
	}
}
