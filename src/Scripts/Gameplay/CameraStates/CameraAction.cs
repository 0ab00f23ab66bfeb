/*
 * Camera state for the action shot, listening on the cpuplayer channel. _AIBeganThrow picks a
 * random ActionCamPoint, follows the thrown piece, tags it with ActionCamTarget and tells
 * CameraManager the shot is ready. Each UpdateCamera places this object at the chosen point, aims
 * it at a jittered spot near the piece, and eases the real camera toward that pose.
 */
using UnityEngine;

[System.Serializable]
public class CameraAction : CameraStateBase {

private Transform transformC;
private Transform target;
private ActionCamPoint currentPoint;
private ActionCamPoint[] actionCamPoints;
public float fovStart;
public float fovModulationSpeed;
public float fovModulationAmount;
private float eventStartTime;

public CameraAction()
{
	this.fovStart = 75f;
	this.fovModulationSpeed = 10f;
	this.fovModulationAmount = 15f;
	this.eventStartTime = 0f;
}

public override void OnStart()
{
				this.transformC = this.transform;
				// The points are gathered once here, so ActionCamPoints added to the scene later
				// are not considered.
				this.actionCamPoints = FindObjectsOfType(typeof(ActionCamPoint)) as ActionCamPoint[];
				Messenger.instance.Listen("cpuplayer",this);
}

public override void UpdateCamera(Camera camera)
{
				// Camera position and rotation
				
				if ( this.currentPoint )
					this.transformC.position = this.currentPoint.transformC.position;
					
				if ( this.target )
					this.transformC.LookAt( this.target.position + SmoothRandom.GetVector3(1.5f) * 2f );
				Transform cameraTransform = camera.transform;
				cameraTransform.position = Vector3.Lerp( cameraTransform.position, this.transformC.position, CameraManager.use.cameraLerpSpeed * Time.deltaTime );
				cameraTransform.rotation = Quaternion.Slerp( cameraTransform.rotation, this.transformC.rotation, CameraManager.use.cameraLerpSpeed * Time.deltaTime );
				
				// Camera FOV
				
				float baseFov = this.currentPoint.fieldOfView + ( SmoothRandom.Get(this.fovModulationSpeed) * 2f - 1f) * this.fovModulationAmount;
				// The clamp keeps the blend factor at 0 until eventStartTime, then raises it to 1
				// over two seconds. This moves the FOV from fovStart toward the point's FOV plus a
				// smoothed wobble of up to ±fovModulationAmount.
				camera.fieldOfView = Mathfx.Berp( this.fovStart, baseFov, Mathf.Clamp01( (Time.time - this.eventStartTime) / 2f ) );
	
}

public void _AIBeganThrow( MessageAIBeganThrow msg )
{
				// The integer Random.Range excludes its upper bound, so the index stays within the
				// array; this needs at least one ActionCamPoint in the scene.
				this.currentPoint = this.actionCamPoints[UnityEngine.Random.Range( 0, this.actionCamPoints.Length )];
				this.target = msg.ai.crane.hook.pickup.transformC;
				this.target.gameObject.AddComponent(typeof(ActionCamTarget));
				// The 0.75 s offset holds the FOV at fovStart for a moment before the blend in
				// UpdateCamera begins.
				this.eventStartTime = Time.time + 0.75f;
				CameraManager.use.ActionCamReady();
}

public override void Main()
{
}

}
