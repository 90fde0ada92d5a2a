using UnityEngine;

/// <summary>
/// The stats panel's state: show follows the menu's stats view, zoomed is set while the panel
/// holds the camera.
/// </summary>
public class PauseStats : MonoBehaviour {
	public bool show;
	public bool zoomed = false;

	static PauseStats _instance;
	public static PauseStats Instance { get { return _instance; } }

	void OnEnable() {
		_instance = this;
	}

	void Update() {
		show = UIFlow.Instance.showingStats;
	}
}
