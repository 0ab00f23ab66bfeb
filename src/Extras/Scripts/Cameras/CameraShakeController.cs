/*
 * Shakes the camera in response to messages from the collision and building channels, adding a new
 * ShakeCamera component with a set duration and strength for each event. Impact shakes are
 * throttled and allowed only once nextShake has passed. Every shake, including floor and
 * background ones, pushes nextShake delayShake seconds ahead.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Camera Shake Controller")]
public class CameraShakeController : MonoBehaviour {
	public Transform epicenter;
	public float radius;

	public float delayShake = 2;
	private float nextShake = 0;
	
	public void Start() {
		Messenger.instance.Listen("collision", this);
		Messenger.instance.Listen("building", this);
	}
	
	public void _Impact(MessageImpact msg) {
		if (nextShake < Time.time) {
			ShakeCamera shaker = (ShakeCamera) gameObject.AddComponent(typeof(ShakeCamera));
			float dist = Vector3.Distance(epicenter.position, msg.pickupable.transform.position);
			float s = Helpers.RemapRange(dist, radius*0.5f, radius, 1, 0);
			shaker.duration = 0.5f;
			// With percent 1 and s 1 the strength is 0.5.
			shaker.strength = msg.percent * 0.5f * s;
			nextShake = Time.time + delayShake;
		}
	}
	
	public void _FloorDestroyed(MessageFloorDestroyed msg) {
		ShakeCamera shaker = (ShakeCamera) gameObject.AddComponent(typeof(ShakeCamera));
		shaker.duration = 0.7f;
		shaker.strength = 0.8f;
		nextShake = Time.time + delayShake;
	}
	
	public void _BackgroundDestroyed(MessageBackgroundDestroyed msg) {
		ShakeCamera shaker = (ShakeCamera) gameObject.AddComponent(typeof(ShakeCamera));
		shaker.duration = 0.6f;
		shaker.strength = 0.6f;
		nextShake = Time.time + delayShake;
	}
}
