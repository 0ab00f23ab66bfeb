/*
 * Camera state for the overhead view, which can zoom onto a piece released from the hook. A detach
 * with enough pickup speed, whose last side is not Scab, sets the zoom target and fullZoom. Update
 * aims pointOfInterestLookAtTransform at that piece and, once the piece slows or is gone, runs
 * EndZoom, which clears fullZoom after zoomEndDelay. UpdateCamera eases the real camera toward
 * this object's position, and toward either its own rotation or the look-at rotation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraBlimp : CameraStateBase {

public float shadowDistance;
public Transform pointOfInterestLookAtTransform;
public float zoomedFOV;
public float minHookVelocity;
public float minTargetVelocity;
public float zoomEndDelay;
private Transform transformC;
private bool fullZoom;
private Pickupable zoomTarget;
private bool endZoomRunning;

public CameraBlimp()
{
	this.shadowDistance = 100.0f;
	this.zoomedFOV = 20.0f;
	this.minHookVelocity = 5.0f;
	this.minTargetVelocity = 5.0f;
	this.zoomEndDelay = 2.0f;
	this.fullZoom = false;
	this.endZoomRunning = false;
}

public override void OnStart()
{
				this.transformC = this.transform;
				Messenger.instance.Listen("crane",this);
}

public override void UpdateCamera(Camera camera)
{	
				QualitySettings.shadowDistance = this.shadowDistance;
				Transform cameraTransform = camera.transform;
				cameraTransform.position = Vector3.Lerp( cameraTransform.position, this.transformC.position, CameraManager.use.cameraLerpSpeed * Time.deltaTime );
				// A Slerp factor of exactly 0 or 1 returns one input outright, so this switches
				// between the state's own rotation and the point-of-interest rotation.
				Quaternion targetRotation = Quaternion.Slerp( this.transformC.rotation, this.pointOfInterestLookAtTransform.rotation, this.fullZoom ? 1.0f : 0.0f );
				cameraTransform.rotation = Quaternion.Slerp( cameraTransform.rotation, targetRotation, CameraManager.use.cameraLerpSpeed * Time.deltaTime );
				// this.camera is the state's own Camera component, not the parameter; its FOV is
				// the goal when not zoomed.
				float targetFov = Mathf.Lerp( this.camera.fieldOfView, this.zoomedFOV, this.fullZoom ? 1.0f : 0.0f );
				camera.fieldOfView = Mathf.Lerp( camera.fieldOfView, targetFov, CameraManager.use.cameraLerpSpeed * Time.deltaTime );
}

public System.Collections.IEnumerator EndZoom()
{
		// Update starts this every frame, so endZoomRunning keeps only one wait going at a time.
		// After the delay fullZoom is cleared, even if a new target arrived during the wait.
		if ( this.fullZoom && ! this.endZoomRunning ) {
			this.endZoomRunning = true;
			yield return new WaitForSeconds(this.zoomEndDelay);
			this.endZoomRunning = false;
			this.fullZoom = false;
		}
}

public void Update()
{
				if ( !this.zoomTarget )
					StartCoroutine(EndZoom());
				else {
					if ( this.zoomTarget.rigidbodyC.velocity.magnitude < this.minTargetVelocity )
						StartCoroutine(EndZoom());
					this.pointOfInterestLookAtTransform.LookAt(this.zoomTarget.transform);
				}
}

public void _HookDetached( MessageHookDetached msg )
{
				if ( msg.property.last == EnumSide.Scab )
					return;
				// Slow releases are ignored, so only pieces leaving the hook at speed trigger a
				// zoom.
				if ( msg.pickup.rigidbodyC.velocity.magnitude < this.minHookVelocity )
					return;
				this.zoomTarget = msg.pickup;
				this.fullZoom = true;
}

public override void Main()
{
}

}
