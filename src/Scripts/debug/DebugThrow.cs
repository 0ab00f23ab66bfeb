/*
 * On each press of the configured mouse button, spawns a rigidbody at the main camera with a
 * random yaw and launches it toward whatever the cursor ray hits, or straight ahead of the camera
 * when the ray hits nothing.
 */
using System.Collections;
using UnityEngine;

public class DebugThrow : MonoBehaviour
{
	public Rigidbody prefabToThrow;
	public float throwForce = 100;
	public int mouseButton = 1;
	
	public void Update()
	{
		if (Input.GetMouseButtonDown(mouseButton))
			StartCoroutine(Throw());
	}
	
	public IEnumerator Throw()
	{
		Rigidbody throwable = (Rigidbody)Instantiate(prefabToThrow, Camera.main.transform.position, Quaternion.identity);
		throwable.transform.Rotate(new Vector3(0, Random.Range(0f, 360f), 0));
		// The aim and the force are applied only after the next physics step.
		yield return new WaitForFixedUpdate();
		Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo;
		if (Physics.Raycast(mouseRay, out hitInfo)) {
			Vector3 direction = hitInfo.point - throwable.transform.position;
			direction.Normalize();
			// VelocityChange makes throwForce the change in speed whatever the mass.
			throwable.AddForce(direction * throwForce, ForceMode.VelocityChange);
		} else
			throwable.AddForce(Camera.main.transform.TransformDirection(Vector3.forward) * throwForce, ForceMode.VelocityChange);
	}
}
