using UnityEngine;

// Shakes its transform with smooth noise, fading out over the duration, then puts it back and removes itself.
[System.Serializable]
public class ShakeCamera : MonoBehaviour {
	public float duration;
	public float strength;

	private float shakeSpeed = 20;
	private float timer = 0;
	private Vector3 offset = Vector3.zero;

	public void LateUpdate() {
		// The previous frame's offset is removed first, so offsets never pile up and removal
		// leaves the original position.
		transform.localPosition -= offset;
		timer += Time.deltaTime;
		if (timer >= duration) {
			Destroy(this);
			return;
		}
		offset = (SmoothRandom.GetVector3(shakeSpeed) * 2 - Vector3.one) * strength * (1 - timer / duration);
		transform.localPosition += offset;
	}
}
