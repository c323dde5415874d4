using UnityEngine;

/// <summary>
/// Penner's easing curves: each returns start at t = 0 and end at t = 1.
/// </summary>
public static class Easing
{
	const float back = 1.70158f;

	public static float Linear(float start, float end, float t) { return start + (end - start) * t; }
	public static float EaseInCubic(float start, float end, float t) { return Linear(start, end, t * t * t); }
	public static float EaseOutCubic(float start, float end, float t) { t -= 1f; return Linear(start, end, t * t * t + 1f); }
	public static float EaseInOutCubic(float start, float end, float t) { t *= 2f; return Linear(start, end, t < 1f ? t * t * t / 2f : ((t - 2f) * (t - 2f) * (t - 2f) + 2f) / 2f); }
	public static float EaseInBack(float start, float end, float t) { return Linear(start, end, t * t * ((back + 1f) * t - back)); }
	public static float EaseOutBack(float start, float end, float t) { t -= 1f; return Linear(start, end, t * t * ((back + 1f) * t + back) + 1f); }
	public static float EaseOutCirc(float start, float end, float t) { t -= 1f; return Linear(start, end, Mathf.Sqrt(1f - t * t)); }
	public static float EaseOutQuint(float start, float end, float t) { t -= 1f; return Linear(start, end, t * t * t * t * t + 1f); }
	public static float EaseInExpo(float start, float end, float t) { return Linear(start, end, t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f))); }
	public static float EaseOutExpo(float start, float end, float t) { return Linear(start, end, t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t)); }
}
