// A stand-in for the Unity engine's UI: graphics, texts, images, sliders, toggles, scroll views and
// layout. Nothing is drawn; a Text's preferred width is its length * fontSize * 0.5.
namespace UnityEngine.UI
{
	public class Font : Object { }

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public Font font;
		public int fontSize = 14;
		public float preferredWidth { get { return (text ?? string.Empty).Length * fontSize * 0.5f; } }
	}

	public class Image : Graphic
	{
		public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Slider : MonoBehaviour
	{
		public float minValue, maxValue = 1;
		float _value;
		public float value { get { return _value; } set { _value = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		/// <summary>1 at the top, 0 at the bottom.</summary>
		public float verticalNormalizedPosition = 1;
	}

	public class LayoutElement : MonoBehaviour
	{
		public float minWidth;
	}

	public static class LayoutUtility
	{
		public static float GetPreferredWidth(RectTransform rect)
		{
			Text t = rect.GetComponent<Text>();
			return t ? t.preferredWidth : 0;
		}
	}
}
