/*
 * Ties one finger to a target rigidbody with a spring rope. The constructor makes a kinematic
 * object at the touch point projected onto the z = 0 plane, picks an anchor on the target and
 * records the starting length. Each Update, while the finger is still listed, tracks its vertical
 * speed and raises stress when the swipe is too fast or too slow, or the anchor strays with
 * checkRadius set. It relaxes stress otherwise, pulls the target with a spring force, draws the
 * line and moves the touch object. When the finger ends, disappears or stress reaches 1, it
 * destroys its object and sets gameObject to null, which its owner checks.
 */
using UnityEngine;
using System;

public class TouchDrag {
	public int touchID;
	public GameObject gameObject;
	public Transform transform;
	public Rigidbody rigidbody;
	public FloatHistory speedHistory = new FloatHistory(20);
	public LineRenderer lineRenderer;
	public float stress;

	Transform target;
	Vector3 targetOffset;
	float jointSpring;
	float jointDamper;
	float springLength;

	float cameraOrigY;

	float spring;
	float damper;

	public float minSpeed;
	public float maxSpeed;

	public bool checkRadius;
	
	public float springTightenTime;
	
	public TouchDrag (Touch touch, Rigidbody target, float spring, float damper, bool centerAnchor)
	{	
		gameObject = new GameObject("touch"+touch.fingerId);
		Collider c = gameObject.GetComponent<Collider>();
		
		if(c) {
			GameObject.Destroy(c);
		}
		
		cameraOrigY = Camera.main.transform.position.y;
		
		transform = gameObject.transform;
		transform.position = GetPosition(touch);
		transform.localScale = Vector3.one;
		rigidbody = gameObject.AddComponent<Rigidbody>();
		rigidbody.isKinematic = true;
		this.target = target.transform;

		if(centerAnchor) {
			targetOffset = Vector3.zero;
		} else {
			// Anchors half a unit from the target's centre, toward the touch point shifted one
			// unit back along z, in the target's local space.
			targetOffset = Vector3.Normalize(this.target.InverseTransformPoint(this.transform.position + Vector3.back)) * 0.5f;
		}

		jointSpring = 0f;
		jointDamper = 0f;
		this.damper = damper;
		this.spring = spring;
		// Starting distance from the touch point to the anchor.
		springLength = (this.target.TransformPoint(targetOffset) - transform.position).magnitude;
		touchID = touch.fingerId;
		
		lineRenderer = gameObject.AddComponent<LineRenderer>();
		lineRenderer.SetVertexCount (2);
	}

	public Vector3 GetPosition(Touch touch) {
		Ray r = Camera.main.ScreenPointToRay(touch.position);
		// Plane through the origin facing along z; touches are projected onto z = 0.
		Plane p = new Plane(Vector3.forward, Vector3.zero);
		float d;
		
		p.Raycast(r, out d);
		
		Vector3 v = r.origin + d * r.direction;
		return v;
	}
	// Update is called once per frame
	public void Update () {
		Touch[] ts = Input.touches;

		for (int i=0;i<ts.Length;i++) {
			if(touchID == ts[i].fingerId) {

				// Vertical finger movement this frame as a percentage of screen height.
				speedHistory.Add (ts[i].deltaPosition.y / Screen.height * 100f);

				// Stress stays at 0 until the 20-sample window is full.
				if(speedHistory.isFull) {

					bool inRadius = true;

					// When the touch object lies more than 0.5 local units from the target's
					// origin, the spring slackens at spring per second and stress climbs by 1 per
					// second.
					if(checkRadius && target.InverseTransformPoint(this.transform.position).magnitude > 0.5f) {
						inRadius = false;

						jointSpring = Mathf.MoveTowards(jointSpring, 0f, Time.deltaTime * spring);
						stress = Mathf.MoveTowards(stress, 1f, Time.deltaTime);
					} else {
						// Tightens from 0 to full spring over springTightenTime seconds.
						jointSpring = Mathf.MoveTowards(jointSpring, spring, Time.deltaTime * spring / springTightenTime);
					}

					// The negated average makes a downward swipe positive; above maxSpeed stress
					// rises 0.5 per second and above twice maxSpeed 1 per second, e.g. 0.02 per
					// frame at 50 frames per second.
					if(-speedHistory.average > maxSpeed) {
						stress = Mathf.MoveTowards(stress, 1f, Time.deltaTime * 0.5f);
						if(-speedHistory.average > maxSpeed * 2f) {
							stress = Mathf.MoveTowards(stress, 1f, Time.deltaTime * 0.5f);
						}
					} else if(-speedHistory.average < minSpeed) {
						stress = Mathf.MoveTowards(stress, 1f, Time.deltaTime * 0.5f);
					} else if(inRadius){
						stress = Mathf.MoveTowards(stress, 0f, Time.deltaTime);
					}

					// At full stress the loop is left, so the object is destroyed below and the
					// rope breaks.
					if(stress == 1f) {
						Debug.Log ("Broken : " + Mathf.Abs (speedHistory.average));
						break;
					}
				} else {
					stress = 0f;
				}

				jointDamper = damper * (jointSpring / spring);

				lineRenderer.SetWidth(0.1f, 0.1f);
				lineRenderer.SetPosition(0, transform.position);
				lineRenderer.SetPosition(1, target.TransformPoint(targetOffset));
				
				Vector3 d = transform.position - target.TransformPoint (targetOffset);
				// Pulls along d in proportion to how much the distance changed since last frame;
				// e.g. a gap grown from 2.5 to 3 gives d times 0.5 times jointSpring.
				Vector3 f = d * (d.magnitude - springLength) * jointSpring;
				target.GetComponent<Rigidbody> ().AddForceAtPosition (f, target.TransformPoint(targetOffset));
				// Storing this frame's distance makes the next frame's force depend on the change
				// in stretch, not on the original length.
				springLength = d.magnitude;

				rigidbody.MovePosition(GetPosition(ts[i]));
				
				
				// An ended or cancelled touch gets this last update, then falls through to
				// destruction.
				if(ts[i].phase == TouchPhase.Ended || ts[i].phase == TouchPhase.Canceled) {										
					break;
				}
				
				// Returning keeps the rope alive until the next frame.
				return;
			}
		}

		// Remove object
		GameObject.Destroy(gameObject);
		gameObject = null;
	}

	public void OnGUI () {
		Vector3 p = Camera.main.WorldToScreenPoint(transform.position);
	}
}
