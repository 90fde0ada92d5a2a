/*
 * Each frame tints this object's Text and Image with BlobRenderer's gradient color at 30%
 * brightness and full opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class GradientTint : MonoBehaviour {
	Text text;
	Image image;

	void OnEnable () {
		text = GetComponent<Text>();
		image = GetComponent<Image>();
	}

	void Update () {
		Color c = BlobRenderer.Instance.gradientColor * 0.3f;
		c.a = 1f;
		
		if(text) {
			text.color = c;
		}
		
		if(image) {
			image.color = c;
		}
	}	
}
