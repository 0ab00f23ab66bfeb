/*
 * Camera state for the crane cab view. Update rebuilds this object's pose each frame from its
 * start position plus a slow sideways sway and a decaying shake, then turns it toward the
 * Director's interest point. UpdateCamera eases the real camera toward that pose and toward this
 * object's own camera FOV. Update also sets the shadow distance and fades the windshield by the
 * real camera's distance.
 */
using UnityEngine;

[System.Serializable]
public class CameraCrane : CameraStateBase {

public float shadowDistance;
public float swaySpeed;
public float swayAmount;
public float shakeTime;
public float shakeSpeed;
public float shakeAmount;
public Renderer windshieldRenderer;
public float windshieldAlpha;
public float interestPointDotMultiplier;
private Vector3 startLocalPosition;
private Vector3 startForward;
private float startFOV;
private Vector3 swayOffset;
private Vector3 shakeOffset;
private float shakeTimer;
private Transform transformC;

public CameraCrane()
{
	this.shadowDistance = 35.0f;
	this.swaySpeed = 0.1f;
	this.swayAmount = 0.6f;
	this.shakeTime = 2.5f;
	this.shakeSpeed = 3.0f;
	this.shakeAmount = 1.0f;
	this.windshieldAlpha = 0.5f;
	this.interestPointDotMultiplier = 0.4f;
	this.shakeTimer = 0.0f;
}

public override void OnStart()
{
				// Despite its name, this stores the world position; sway and shake are added to it
				// each frame in Update.
				this.startLocalPosition = this.transform.position;
				this.startForward = this.transform.forward;
				this.startFOV = this.camera.fieldOfView;
				this.transformC = this.transform;
				Messenger.instance.Listen("building",this);
}

public override void UpdateCamera(Camera camera)
{
				Transform cameraTransform = camera.transform;
				cameraTransform.position = Vector3.Lerp( cameraTransform.position, this.transformC.position, CameraManager.use.cameraLerpSpeed * Time.deltaTime );
				cameraTransform.rotation = Quaternion.Slerp( cameraTransform.rotation, this.transformC.rotation, CameraManager.use.cameraLerpSpeed * Time.deltaTime );
				camera.fieldOfView = Mathf.Lerp( camera.fieldOfView, this.camera.fieldOfView, CameraManager.use.cameraLerpSpeed * Time.deltaTime );
}

public void Update()
{	
				// Shadow distance
			
				QualitySettings.shadowDistance = this.shadowDistance;
				
				// Windshield fade
				
				var distanceToCamera = Vector3.Distance(CameraManager.use.transform.position, this.transformC.position);
				
				var alpha = ( Mathfx.Sinerp( Helpers.PercentInRange( distanceToCamera, 3f, 1f ) ) ) * this.windshieldAlpha;
				// Color is a struct, so it is copied, changed and assigned back to the material.
				Color color = this.windshieldRenderer.material.color;
				color.a = alpha;
				this.windshieldRenderer.material.color = color;
				
				// Sway and shake
				
				this.shakeTimer -= Time.deltaTime;
				this.swayOffset = new Vector3( SmoothRandom.Get(this.swaySpeed) * 2f - 1f, 0f, 0f ) * this.swayAmount;
				this.shakeOffset = SmoothRandom.GetVector3( this.shakeSpeed ) * 2f - Vector3.one;
				// Lerp clamps its factor. When shakeTimer equals shakeTime the shake is scaled by
				// shakeAmount, and once the timer goes below zero the weight is 0, so the timer
				// can keep counting down harmlessly.
				this.shakeOffset *= Mathf.Lerp( 0f, this.shakeAmount, this.shakeTimer / this.shakeTime );
				this.transformC.position = this.startLocalPosition + this.swayOffset + this.shakeOffset;
				
				// View "interest point"
				
				Vector3 pointOfInterest = Director.use.interestPoint;
				
				// Don't let view dip below horizon
				if ( pointOfInterest.y < this.transformC.position.y )
					pointOfInterest.y = this.transformC.position.y;
				
				// The interest point was raised to at least the camera's height above, so the view
				// never tilts downward toward it.
				var directionToInterestPoint = pointOfInterest - this.transformC.position;
				// interestLevel sets how far the view leaves the start direction: 0 keeps the
				// start view, 1 points straight at the interest point.
				directionToInterestPoint = Vector3.Slerp( this.startForward, directionToInterestPoint, Director.use.interestLevel );
				// The turn is limited further by how far off-axis the target lies. The dot term is
				// 0 when aligned and 2 when opposite, so with the 0.4 multiplier the Sinerp input
				// reaches at most 0.8.
				var targetDirection = Vector3.Slerp( this.startForward, directionToInterestPoint, Mathfx.Sinerp( ( 1f - Vector3.Dot( this.startForward.normalized, directionToInterestPoint.normalized ) ) * this.interestPointDotMultiplier ) );
				// The distance factor runs from 0 at the interest point to 1 at 20 units. Up
				// close, the view leans toward the direct direction; at 20 units or more, the
				// limited direction is used.
				targetDirection = Vector3.Slerp( directionToInterestPoint, targetDirection, Mathfx.Sinerp( Mathf.InverseLerp( 0f, 20f, Vector3.Distance( this.transformC.position, Director.use.interestPoint ) ) ) );
				this.transformC.rotation = Quaternion.LookRotation(targetDirection);
}

public override void Main()
{
}

}
