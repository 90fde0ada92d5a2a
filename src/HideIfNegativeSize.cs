/*
 * Each frame turns the Graphic off while its rect has negative width or height, and back on
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideIfNegativeSize : MonoBehaviour {
	RectTransform r;
	Graphic g;

	void Start () {
		r = GetComponent<RectTransform>();
		g = GetComponent<Graphic>();
	}
	
	void Update () {
		if(r.rect.width < 0 || r.rect.height < 0) g.enabled = false;
		else g.enabled = true;
	}
}
