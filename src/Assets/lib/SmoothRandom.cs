using UnityEngine;

public static class SmoothRandom
{
	/// <summary>
	/// Smooth noise in 0..1 that wanders over time, faster with speed.
	/// </summary>
	public static float Get(float speed)
	{
		return Noise(Time.time * speed);
	}

	/// <summary>
	/// Three such values, one per axis.
	/// </summary>
	public static Vector3 GetVector3(float speed)
	{
		float t = Time.time * speed;
		return new Vector3(Noise(t), Noise(t + 31.7f), Noise(t + 77.3f));
	}

	// three sines of incommensurate frequencies never repeat; they sum to -1.75..1.75, scaled into 0..1
	private static float Noise(float t)
	{
		return (Mathf.Sin(t) + Mathf.Sin(t * 2.31f + 1.7f) * 0.5f + Mathf.Sin(t * 4.73f + 4.1f) * 0.25f) / 3.5f + 0.5f;
	}
}
