using UnityEngine;

public static class Mathfx
{
	/// <summary>
	/// Smoothstep from start to end (t clamped to 0..1).
	/// </summary>
	public static float Hermite(float start, float end, float t)
	{
		t = Mathf.Clamp01(t);
		return start + (end - start) * t * t * (3f - 2f * t);
	}

	public static float Hermite(float t)
	{
		return Hermite(0f, 1f, t);
	}

	/// <summary>
	/// Eases out: quick at first, slowing to 1 (t clamped to 0..1).
	/// </summary>
	public static float Sinerp(float t)
	{
		return Mathf.Sin(Mathf.Clamp01(t) * Mathf.PI * 0.5f);
	}

	/// <summary>
	/// Springs from start to end, overshooting and bouncing back before it settles on end.
	/// </summary>
	public static float Berp(float start, float end, float t)
	{
		t = Mathf.Clamp01(t);
		t = (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t)));
		return start + (end - start) * t;
	}
}
