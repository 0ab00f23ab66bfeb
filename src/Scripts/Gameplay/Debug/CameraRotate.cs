/*
 * Debug helper that orbits this object around rotateAround's position on the world up axis. A or D
 * sets a target speed of minus or plus speed, both or neither give zero, and the current speed
 * eases toward the target.
 */
using UnityEngine;

[System.Serializable]
public class CameraRotate : MonoBehaviour {

public Transform rotateAround;
public float speed;
public float acceleration;
private float targetSpeed;
private float currentSpeed;

public CameraRotate()
{
	this.speed = 25.0f;
	this.acceleration = 0.8f;
	this.targetSpeed = 0.0f;
	this.currentSpeed = 0.0f;
}

public void Update()
{
				targetSpeed = 0.0f;
				if ( Input.GetKey("a") )
					targetSpeed = -speed;
				if ( Input.GetKey("d") )
					targetSpeed = speed;
				if ( Input.GetKey("a") && Input.GetKey("d") )
					targetSpeed = 0.0f;
	
				currentSpeed = Mathf.Lerp( currentSpeed, targetSpeed, acceleration * Time.deltaTime );
				this.transform.RotateAround( rotateAround.position, Vector3.up, currentSpeed * Time.deltaTime );
}

public void Main()
{
}

}
