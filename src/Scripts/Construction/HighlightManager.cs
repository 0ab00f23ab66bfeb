/*
 * Tracks which highlight state the crane interaction is in and broadcasts each change as a
 * MessageHighlightStateChanged. Start subscribes to crane messages and waits for the intro to end
 * before moving to CanPickup. Hook attach and detach messages for the Union side then move the
 * state between Idle, CanPickup, CanStack, CanComplete and CanThrow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class HighlightManager : MonoBehaviour
{
	public HighlightState state;
	
	static public HighlightManager use;
	
	public HighlightManager ()
	{
		state = HighlightState.Idle;
	}
	
	public void Awake ()
	{
		use = this;
	}
	
	public IEnumerator Start ()
	{
		Messenger.use.Listen("crane", this);
		
		/* Delay until the intro animations are done */
		while (Gameplay.use.isIntro) {
			yield return null;
		}
		
		SetState(HighlightState.CanPickup);
	}
	
	public void SetState (HighlightState newState)
	{
		// Setting the current state again sends no message, so listeners only see real
		// transitions.
		if (newState == state)
			return;
		HighlightState oldState = state;
		state = newState;
		new MessageHighlightStateChanged(oldState, newState);
	}
	
	public void _HookAttached (MessageHookAttached msg)
	{
		if (msg.side != EnumSide.Union) return;

		// Hooked objects without a BuildingPiece can only be thrown; finished pieces can be
		// completed and unfinished ones stacked.
		BuildingPiece piece = msg.pickup.GetComponent("BuildingPiece") as BuildingPiece;
		if (piece) {
			if (piece.isFinished) SetState(HighlightState.CanComplete);
			else SetState(HighlightState.CanStack);
		} else SetState(HighlightState.CanThrow);
	}
	
	/* Can no longer stack or pickup */
	public IEnumerator _HookDetached (MessageHookDetached msg)
	{
		if (msg.side != EnumSide.Union) yield break;
		SetState(HighlightState.Idle);
		
		yield return new WaitForSeconds(0.75f);
		// A hook attach during the 0.75 second wait has already changed the state, so CanPickup is
		// only restored if the state is still Idle.
		if (state == HighlightState.Idle) SetState(HighlightState.CanPickup);
		
		yield return null; /* Need a bigger break here or we get permutations */
	}
}
