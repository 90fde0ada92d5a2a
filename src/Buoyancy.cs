/*
 * Floats a rigidbody that sits below a surface height, in one of two control modes. In rope mode,
 * Update makes a TouchDrag for each new finger, optionally only when a raycast hits this object.
 * It then pushes the tuning values into every rope, drives it, and keeps the highest rope stress
 * for FixedUpdate's bubble particles. In swipe mode, FixedUpdate averages vertical touch speeds in
 * a FloatHistory and pushes the body up by that average, unless a fast downward swipe sets off
 * bubbles instead. In both modes FixedUpdate applies buoyancy scaled by how far the body is under,
 * blends drag, clamps the depth and fades the bubble audio toward the emission rate.
 */
using UnityEngine;
using System.Collections.Generic;

public class Buoyancy : MonoBehaviour
{
    /// <summary>
    /// Selects rope mode (TouchDrag springs per finger) or swipe mode (averaged swipe speed pushes
    /// the body).
    /// </summary>
    public bool useRopes = true;

    public float ropeSpring = 100f;
    public float ropeDamper = 10f;
    public float ropeSpringTightenTime = 1f;

    public float minRopeSpeed = 0.1f;
    public float maxRopeSpeed = 2f;

    public float slipVelocity = 1f;

    /// <summary>
    /// Target buoyancy while at least one rope exists; bForce eases toward it rather than switching
    /// at once.
    /// </summary>
    public Vector3 buoyancyForceRope = Vector3.up * 10f;

    public Vector3 buoyancyForce = Vector3.up * 9f;

    public float touchSensitivity = 1f;
    public float touchBoost = 1f;

    public float drag = 1f;
    public float angularDrag = 1f;
    /// <summary>
    /// Lowest y the object may reach; FixedUpdate moves it back up to this height.
    /// </summary>
    public float maxDepth = -30f;
    public bool checkHit = false;
    public bool checkRadius = false;

    public bool centerAnchor = false;

    /// <summary>
    /// Swipe-mode window of the last 20 scaled vertical touch speeds.
    /// </summary>
    FloatHistory history = new FloatHistory(20);

    public float surface = 0f;

    public AudioSource ropeStressAudio;
    public AudioSource ropeSnapAudio;

    List<TouchDrag> ropes = new List<TouchDrag>();
    /// <summary>
    /// Highest stress of all ropes, set in Update and read in FixedUpdate to drive bubble emission.
    /// </summary>
    float ropeStress = 0f;
	
    private float origDrag = 0;
    private float origAngularDrag = 0;
    private Rigidbody rigidbody;
    private ParticleSystem particleSystem;
    private AudioSource audioSource;
    /// <summary>
    /// Current blended buoyancy in rope mode; it starts at buoyancyForce in Start.
    /// </summary>
    private Vector3 bForce;

    void Start ()
    {
        audioSource = GetComponent<AudioSource> ();
        particleSystem = GetComponentInChildren<ParticleSystem> ();
        particleSystem.enableEmission = false;

        rigidbody = GetComponent<Rigidbody> ();
        // Drag values the rigidbody starts with, so underwater drag can blend between them and the
        // configured ones.
        origDrag = rigidbody.drag;
        origAngularDrag = rigidbody.angularDrag;
        bForce = buoyancyForce;
    }

    void OnGUI() {
        foreach(TouchDrag td in ropes) {
            td.OnGUI();
        }
    }

    void Update ()
    {
        // Submersion from 0 to 1, full once the object is 0.5 units below the surface; e.g.
        // surface 0 and y -0.25 give 0.5.
        float volume = Mathf.Clamp01((surface - transform.position.y) * 2f);
		
        if (volume > 0f) {
            Touch[] ts = Input.touches;

            if(useRopes) {
                for (int i=0;i<ts.Length;i++) {
                    if(ts[i].phase == TouchPhase.Began) {
                        // A finger id already bound to a rope gets no second one.
                        if(ropes.FindIndex(x => {return x.touchID == ts[i].fingerId;}) < 0) {
                            if(checkHit) {
                                bool hitSelf = false;

                                Ray r = Camera.main.ScreenPointToRay(ts[i].position);
                                RaycastHit rh;
                                if(Physics.Raycast(r, out rh)) {
                                    hitSelf = rh.transform == transform;
                                }
                                // With checkHit set, a touch whose ray does not hit this transform
                                // first makes no rope.
                                if(!hitSelf) continue;
                            }

                            ropes.Add(new TouchDrag(ts[i], rigidbody, ropeSpring, ropeDamper, centerAnchor));
                        }
                    }
                }

                float maxStress = 0f;
                foreach(TouchDrag td in ropes) {
                    td.minSpeed = minRopeSpeed;
                    td.maxSpeed = maxRopeSpeed;
                    td.checkRadius = checkRadius;
                    td.springTightenTime = ropeSpringTightenTime;
                    td.Update();
                    maxStress = Mathf.Max(maxStress, td.stress);
                }
                
                ropeStress = maxStress;
                if(ropeStressAudio) {
                    ropeStressAudio.volume = maxStress;
                }
                
                // A rope that reaches full stress breaks inside its own Update and destroys its
                // object, so the snap sound and vibration play in the frame it breaks.
                if(maxStress == 1f) {
                    ropeSnapAudio.PlayOneShot (ropeSnapAudio.clip);
                    Handheld.Vibrate ();
                }
                
                // Drops ropes whose TouchDrag nulled its object because the finger lifted,
                // vanished or snapped.
                ropes.RemoveAll(x => x.gameObject == null); 
            }
        }	
    }

    void FixedUpdate ()
    {
        float volume = Mathf.Clamp01((surface - transform.position.y) * 2f);
		
        if (volume > 0f) {
            Touch[] ts = Input.touches;
			
            if (useRopes) {
                // Bubble rate scales with rope stress, up to 30 at full stress.
                particleSystem.enableEmission = ropeStress > 0f;
                particleSystem.emissionRate = ropeStress * 30f;
            } else {
                Vector3 bMove = Vector3.zero;
                particleSystem.enableEmission = false;
                for (int i=0;i<ts.Length;i++) {
                    // Vertical movement this frame as a fraction of screen height, times
                    // touchSensitivity.
                    float speed = ts[i].deltaPosition.y / Screen.height * touchSensitivity;
                    history.Add (speed);
                }
				
                if(Input.touchCount == 0) { // must account for no touches at all
                    history.Add (0f);
                }
				
                // Any sample in the window below -slipVelocity counts as a downward slip: bubbles
                // start and the window is cleared, so no push is applied this step.
                if(history.min < -slipVelocity) {
                    particleSystem.enableEmission = true;
                    particleSystem.emissionRate = 30f;
                    history.Clear ();
                } else {
                    // Otherwise the average swipe speed becomes an upward (or downward, if
                    // negative) push.
                    bMove = Vector3.up * history.average * touchBoost;
                    rigidbody.AddForce(bMove);
                }
            }
        }
        if(useRopes) {
            if(ropes.Count > 0) {
                // Eases toward the rope force while any rope exists and back four times slower
                // once all ropes are gone.
                bForce = Vector3.Lerp(bForce, buoyancyForceRope, Time.deltaTime);
            } else {
                bForce = Vector3.Lerp(bForce, buoyancyForce, Time.deltaTime * 0.25f);
            }
            rigidbody.AddForce(bForce * volume);
        } else {
            rigidbody.AddForce(buoyancyForce * volume);
        }
		
        // Drag blends by submersion; at volume 0.5 it sits halfway between the original and the
        // configured value.
        rigidbody.drag = Mathf.Lerp(origDrag, drag, volume);
        rigidbody.angularDrag = Mathf.Lerp (origAngularDrag, angularDrag, volume);
		
        if(transform.position.y < maxDepth) {
            Vector3 vec = transform.position;
            vec.y = maxDepth;
            transform.position = vec;
        }

        // A rising object with no bubbles yet emits some by its speed; e.g. velocity.y 2.5 gives a
        // rate of 15, and 5 or more gives 30.
        if(rigidbody.velocity.y > 0f && !particleSystem.enableEmission) {
            particleSystem.emissionRate = Mathf.Clamp01(rigidbody.velocity.y * 0.2f) * 30f;
            particleSystem.enableEmission = true;
        }

        float bubbleVolume = 0f;
        if(particleSystem.enableEmission) {
            // Rate of 30 maps to full volume; the audio moves toward it by at most 1 per second.
            bubbleVolume = particleSystem.emissionRate / 30f;
        }
        audioSource.volume = Mathf.MoveTowards(audioSource.volume, bubbleVolume, Time.deltaTime);
    }
}
