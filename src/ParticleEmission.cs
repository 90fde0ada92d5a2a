using UnityEngine;

/// <summary>
/// The blob's size: it grows while the pace is good and shrinks otherwise.
/// </summary>
public class ParticleEmission : MonoBehaviour {
	public float size;
	public float growSpeed = 1f;
	public float shrinkSpeed = 2f;

	static ParticleEmission _instance;
	public static ParticleEmission Instance { get { return _instance; } }

	void OnEnable() {
		_instance = this;
	}

	void Update() {
		if (TouchSensor.Instance.isGood) {
			size += growSpeed * Time.deltaTime;
		} else {
			size = Mathf.Max(0f, size - shrinkSpeed * Time.deltaTime);
		}
	}
}
