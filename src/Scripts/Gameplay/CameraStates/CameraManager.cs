/*
 * Singleton camera state machine, reached through the static use field, that switches between the
 * crane, blimp and action states. Space holds the blimp view, or toggles it when the saved
 * toggleAlternateView setting is on, and the trigger flags let other code request the same switch.
 * An action shot starts when a state calls ActionCamReady and ends on a timed EndActionCam. The
 * shot is cut short when its target hits something, and ended at once while a Union-side hook
 * keeps overrideActionCam set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraManager : CameraStateMachine {

public string craneState;
public string blimpState;
public string actionState;
public float cameraLerpSpeed;
public float actionCamTime;
public float actionCamImpactTime;
[HideInInspector]
public bool triggerBlimpOn;
[HideInInspector]
public bool triggerBlimpOff;
public static CameraManager use;
private bool overrideActionCam;
private bool toggleAlternateView;

public CameraManager()
{
	this.craneState = "crane";
	this.blimpState = "blimp";
	this.actionState = "action";
	this.cameraLerpSpeed = 4.0f;
	this.actionCamTime = 4.0f;
	this.actionCamImpactTime = 1.0f;
	this.triggerBlimpOn = false;
	this.triggerBlimpOff = false;
	this.overrideActionCam = false;
	this.toggleAlternateView = false;
}

public override void OnAwake()
{
				// A second instance logs an error and disables itself, leaving the first one in
				// use.
				if ( CameraManager.use ) {
					Debug.LogError("Instance already exists", this);
					this.enabled = false;
				} else
					CameraManager.use = this;
}

public System.Collections.IEnumerator Start()
{
				// Polls once per frame until the crane state is registered, so that state can
				// register after this Start begins.
				while ( !this.IsStateRegistered(craneState) )
					yield return 0;
					
				this.StartState(craneState);
				Messenger.instance.Listen("crane",this);
				if ( Evvivan.instance.profile.GetInt("toggleAlternateView",0) != 0 )
					this.toggleAlternateView = true;
				yield break;
}

public void Update()
{
					if ( ! this.toggleAlternateView ) {
						if ( Input.GetKeyDown("space") || this.triggerBlimpOn ) {
							this.triggerBlimpOn = false;
							if ( this.IsStateRegistered(blimpState) )
								this.StartState(blimpState);
						}
						
						if ( Input.GetKeyUp("space") || this.triggerBlimpOff ) {
							this.triggerBlimpOff = false;
							if ( this.IsStateRegistered(blimpState) )
								this.StopState(blimpState);
						}
					} else if ( Input.GetKeyDown("space") ) {
						if ( this.IsStateRegistered(blimpState) ) {
							if ( this.IsStateActive(blimpState) )
								this.StopState(blimpState);
							else
								this.StartState(blimpState);
						}
					}
					
					// Checked every frame, so a running action shot stops as soon as a Union-side
					// hook attaches.
					if ( this.overrideActionCam && this.CurrentState().stateName == this.actionState )
						this.EndActionCam();
}

public void ActionCamReady()
{	
				// An active override or a held left mouse button skips the shot entirely,
				// including the start message and the end timer.
				if ( this.overrideActionCam || Input.GetMouseButton(0) )
					return;
					
					if ( this.IsStateRegistered(actionState) && ! this.IsStateActive(actionState) )
						this.StartState(actionState);
				
				new MessageCameraActionEventStarted();
				
				Invoke( "EndActionCam", this.actionCamTime );
}

public void ActionCamTargetImpact()
{
				// This adds a second, shorter timer. Whichever EndActionCam fires first cancels
				// every pending one, so the shot ends once.
				Invoke( "EndActionCam", this.actionCamImpactTime );
}

public void EndActionCam()
{		
				CancelInvoke("EndActionCam");
				
					if ( this.IsStateActive(actionState) )
						this.StopState(actionState);
				
				// The end message is sent even if the action state was not active, for example
				// after an override stop.
				new MessageCameraActionEventEnded();
}

public void _HookAttached( MessageHookAttached msg )
{
				if ( msg.property.last == EnumSide.Union )
					this.overrideActionCam = true;
}

public void _HookDetached( MessageHookDetached msg )
{
				if ( msg.property.last == EnumSide.Union )
					this.overrideActionCam = false;
}

public override void Main()
{
}

}
