using UnityEngine;

/// <summary>
/// Easing between two values for the screens' small animations (drag zoom, menu slides).
/// </summary>
public class Mathfx
{
	/// <summary>
	/// Eases from start to end with a bounce: it overshoots the end and settles back on it when
	/// value reaches 1.
	/// </summary>
	public static float Berp(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}

	public static float Lerp(float start, float end, float value)
	{
		return ((1.0f - value) * start) + (value * end);
	}
}
