using UnityEngine;

/// <summary>
/// Easing curves from start to end for value 0..1.
/// </summary>
public static class TweenUtils {

	public static float CubicEaseOut(float start, float end, float value) {
		value--;
		return start + (end - start) * (value * value * value + 1);
	}

	public static float CubicEaseInOut(float start, float end, float value) {
		value *= 2;
		if (value < 1) {
			return start + (end - start) / 2 * value * value * value;
		}
		value -= 2;
		return start + (end - start) / 2 * (value * value * value + 2);
	}

	/// <summary>
	/// Overshoots end and swings around it with a period of 0.3 of the duration, settling on end.
	/// </summary>
	public static float Elastic(float start, float end, float value, float duration) {
		float t = value / duration;
		if (t <= 0) return start;
		if (t >= 1) return end;
		float period = 0.3f;
		return start + (end - start) * (Mathf.Pow(2, -10 * t) * Mathf.Sin((t - period / 4) * 2 * Mathf.PI / period) + 1);
	}
}
