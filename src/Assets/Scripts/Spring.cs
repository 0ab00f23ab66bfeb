using UnityEngine;

// Hangs its rigidbody from the anchor: a damped spring pulls the body toward the point `length` below the
// anchor (where gravity and the rope would hold it in Unity; the engine here has no gravity).
[System.Serializable]
[AddComponentMenu("Construction/Spring")]
public class Spring : MonoBehaviour
{
	public Transform anchor;
	public float strength;
	public float length;
	public float dampening;

	public void FixedUpdate ()
	{
		Vector3 restPoint = anchor.position - Vector3.up * length;
		Vector3 stretch = restPoint - transform.position;
		// damping taken implicitly, so that a strong damping slows the body without turning it round
		rigidbody.velocity = (rigidbody.velocity + stretch * strength * Time.deltaTime) / (1 + dampening * Time.deltaTime);
	}
}
